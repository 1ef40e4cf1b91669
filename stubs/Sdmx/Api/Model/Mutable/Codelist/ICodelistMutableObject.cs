// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist
{
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;

    public interface ICodelistMutableObject : IMaintainableMutableObject
    {
        new ICodelistObject ImmutableInstance { get; }

        CodeMutableCore CreateItem(string id, string name);
    }
}
