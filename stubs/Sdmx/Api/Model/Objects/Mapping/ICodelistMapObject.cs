// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface ICodelistMapObject : INameableObject
    {
        ICrossReference SourceRef { get; }

        ICrossReference TargetRef { get; }

        IList<IItemMap> Items { get; }
    }
}
