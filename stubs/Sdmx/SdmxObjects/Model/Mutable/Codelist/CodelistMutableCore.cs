// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Codelist;

    public class CodeMutableCore : NameableMutableCore
    {
    }

    public class CodelistMutableCore : ItemSchemeMutableCore<CodeMutableCore>, ICodelistMutableObject
    {
        public CodelistMutableCore()
            : base(SdmxStructureEnumType.CodeList)
        {
        }

        public override ICodelistObject ImmutableInstance
        {
            get
            {
                return new CodelistCore(this);
            }
        }
    }
}
