// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure set.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;

    /// <summary>A structure set with structure and codelist maps.</summary>
    public interface IStructureSetObject : IMaintainableObject
    {
        /// <summary>Gets the structure maps.</summary>
        IList<IStructureMapObject> StructureMapList { get; }

        /// <summary>Gets the codelist maps.</summary>
        IList<ICodelistMapObject> CodelistMapList { get; }
    }
}
