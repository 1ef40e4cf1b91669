// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept scheme.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.ConceptScheme
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    public class ConceptCore : NameableCore, IConceptObject
    {
        public ConceptCore(ConceptMutableCore mutable, IConceptSchemeObject parent)
            : base(mutable, SdmxStructureEnumType.Concept, parent)
        {
        }
    }

    public class ConceptSchemeCore : MaintainableCore, IConceptSchemeObject
    {
        public ConceptSchemeCore(ConceptSchemeMutableCore mutable)
            : base(mutable)
        {
            this.Items = mutable.Items.Select(i => (IConceptObject)new ConceptCore(i, this)).ToList();
            var duplicate = this.Items.GroupBy(i => i.Id).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                throw new SdmxSemmanticException("Duplicate concept " + duplicate.Key + " in " + this.Urn);
            }
        }

        public IList<IConceptObject> Items { get; }
    }
}
