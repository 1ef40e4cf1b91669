// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Codelist
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    /// <summary>A code.</summary>
    public class CodeCore : NameableCore, ICode
    {
        /// <summary>Initializes a new instance of the <see cref="CodeCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="parent">The codelist.</param>
        public CodeCore(CodeMutableCore mutable, ICodelistObject parent)
            : base(mutable, SdmxStructureEnumType.Code, parent)
        {
            this.ParentCode = mutable.ParentCode;
        }

        /// <inheritdoc />
        public string ParentCode { get; }
    }

    /// <summary>A codelist.</summary>
    public class CodelistCore : MaintainableCore, ICodelistObject
    {
        /// <summary>Initializes a new instance of the <see cref="CodelistCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        public CodelistCore(CodelistMutableCore mutable)
            : base(mutable)
        {
            this.Items = mutable.Items.Select(i => (ICode)new CodeCore(i, this)).ToList();
            var duplicate = this.Items.GroupBy(i => i.Id).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                throw new SdmxSemmanticException("Duplicate code " + duplicate.Key + " in " + this.Urn);
            }
        }

        /// <inheritdoc />
        public IList<ICode> Items { get; }
    }
}
