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

    public class CodeCore : NameableCore, ICode
    {
        public CodeCore(CodeMutableCore mutable, ICodelistObject parent)
            : base(mutable, SdmxStructureEnumType.Code, parent)
        {
        }
    }

    public class CodelistCore : MaintainableCore, ICodelistObject
    {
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

        public IList<ICode> Items { get; }
    }
}
