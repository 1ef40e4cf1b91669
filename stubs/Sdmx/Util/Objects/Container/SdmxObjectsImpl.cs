// Stand-in for the outside SDMX object model (Org.Sdmxsource): a container of maintainable structures.
namespace Org.Sdmxsource.Sdmx.Util.Objects.Container
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;

    /// <summary>A set of maintainables, one per URN.</summary>
    public class SdmxObjectsImpl : ISdmxObjects
    {
        private readonly Dictionary<Uri, IMaintainableObject> _maintainables = new Dictionary<Uri, IMaintainableObject>();

        /// <inheritdoc />
        public ISet<IStructureSetObject> StructureSets
        {
            get
            {
                return new HashSet<IStructureSetObject>(this._maintainables.Values.OfType<IStructureSetObject>());
            }
        }

        /// <inheritdoc />
        public void AddIdentifiable(IMaintainableObject maintainable)
        {
            if (maintainable == null)
            {
                throw new ArgumentNullException(nameof(maintainable));
            }

            this._maintainables[maintainable.Urn] = maintainable;
        }

        /// <summary>Adds maintainables, replacing those with the same URN.</summary>
        /// <param name="maintainables">The maintainables.</param>
        public void AddIdentifiables(IEnumerable<IMaintainableObject> maintainables)
        {
            foreach (var maintainable in maintainables)
            {
                this.AddIdentifiable(maintainable);
            }
        }

        /// <inheritdoc />
        public ISet<IMaintainableObject> GetAllMaintainables()
        {
            // a HashSet filled once keeps the order of insertion
            return new HashSet<IMaintainableObject>(this._maintainables.Values.OrderBy(m => m.StructureType.EnumType));
        }

        /// <inheritdoc />
        public void Merge(ISdmxObjects objects)
        {
            if (objects == null)
            {
                throw new ArgumentNullException(nameof(objects));
            }

            this.AddIdentifiables(objects.GetAllMaintainables());
        }
    }
}
