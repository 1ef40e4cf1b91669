// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Codelist;

    /// <summary>A code under construction.</summary>
    public class CodeMutableCore : NameableMutableCore
    {
        /// <summary>Gets or sets the id of the parent code.</summary>
        public string ParentCode { get; set; }
    }

    /// <summary>A codelist under construction.</summary>
    public class CodelistMutableCore : ItemSchemeMutableCore<CodeMutableCore>, ICodelistMutableObject
    {
        /// <summary>Initializes a new instance of the <see cref="CodelistMutableCore"/> class.</summary>
        public CodelistMutableCore()
            : base(SdmxStructureEnumType.CodeList)
        {
        }

        /// <inheritdoc />
        public override ICodelistObject ImmutableInstance
        {
            get
            {
                return new CodelistCore(this);
            }
        }
    }
}
