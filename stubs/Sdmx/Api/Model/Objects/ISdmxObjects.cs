// Stand-in for the outside SDMX object model (Org.Sdmxsource): a container of maintainable structures.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;

    public interface ISdmxObjects
    {
        ISet<IStructureSetObject> StructureSets { get; }

        void AddIdentifiable(IMaintainableObject maintainable);

        ISet<IMaintainableObject> GetAllMaintainables();

        void Merge(ISdmxObjects objects);
    }
}
