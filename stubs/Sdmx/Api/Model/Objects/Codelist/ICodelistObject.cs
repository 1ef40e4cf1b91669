// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist
{
    using System.Collections.Generic;

    public interface ICodelistObject : IMaintainableObject
    {
        IList<ICode> Items { get; }
    }
}
