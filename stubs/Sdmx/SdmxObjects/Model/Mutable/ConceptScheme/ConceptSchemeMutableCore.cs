// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept scheme under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.ConceptScheme;

    public class ConceptMutableCore : NameableMutableCore
    {
    }

    public class ConceptSchemeMutableCore : ItemSchemeMutableCore<ConceptMutableCore>
    {
        public ConceptSchemeMutableCore()
            : base(SdmxStructureEnumType.ConceptScheme)
        {
        }

        public override IConceptSchemeObject ImmutableInstance
        {
            get
            {
                return new ConceptSchemeCore(this);
            }
        }
    }
}
