// Stand-in for the outside SDMX object model (Org.Sdmxsource): saving and deleting structures.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Persist
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;

    /// <summary>Saves and deletes structures in a store.</summary>
    public interface IStructurePersistenceManager
    {
        /// <summary>Saves one maintainable.</summary>
        /// <param name="maintainable">The maintainable.</param>
        void SaveStructure(IMaintainableObject maintainable);

        /// <summary>Saves all maintainables of <paramref name="objects"/>.</summary>
        /// <param name="objects">The structures.</param>
        void SaveStructures(ISdmxObjects objects);

        /// <summary>Deletes all maintainables of <paramref name="objects"/>.</summary>
        /// <param name="objects">The structures.</param>
        void DeleteStructures(ISdmxObjects objects);
    }
}
