// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A map from the codes of one codelist to those of another.</summary>
    public interface ICodelistMapObject : INameableObject
    {
        /// <summary>Gets the source codelist.</summary>
        ICrossReference SourceRef { get; }

        /// <summary>Gets the target codelist.</summary>
        ICrossReference TargetRef { get; }

        /// <summary>Gets the code maps.</summary>
        IList<IItemMap> Items { get; }
    }
}
