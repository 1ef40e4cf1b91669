// Stand-in for the outside SDMX object model (Org.Sdmxsource): a container of maintainable structures.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;

    /// <summary>A set of maintainables, one per URN.</summary>
    public interface ISdmxObjects
    {
        /// <summary>Gets the structure sets.</summary>
        ISet<IStructureSetObject> StructureSets { get; }

        /// <summary>Adds a maintainable, replacing one with the same URN.</summary>
        /// <param name="maintainable">The maintainable.</param>
        void AddIdentifiable(IMaintainableObject maintainable);

        /// <summary>Gets all maintainables, those that others depend on first.</summary>
        /// <returns>The maintainables.</returns>
        ISet<IMaintainableObject> GetAllMaintainables();

        /// <summary>Adds all maintainables of <paramref name="objects"/>.</summary>
        /// <param name="objects">The objects to add.</param>
        void Merge(ISdmxObjects objects);
    }
}
