// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure set.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;

    public interface IStructureSetObject : IMaintainableObject
    {
        IList<IStructureMapObject> StructureMapList { get; }

        IList<ICodelistMapObject> CodelistMapList { get; }
    }
}
