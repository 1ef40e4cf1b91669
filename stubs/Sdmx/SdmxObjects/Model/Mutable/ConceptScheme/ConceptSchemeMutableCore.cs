// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept scheme under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.ConceptScheme;

    /// <summary>A concept under construction.</summary>
    public class ConceptMutableCore : NameableMutableCore
    {
    }

    /// <summary>A concept scheme under construction.</summary>
    public class ConceptSchemeMutableCore : ItemSchemeMutableCore<ConceptMutableCore>
    {
        /// <summary>Initializes a new instance of the <see cref="ConceptSchemeMutableCore"/> class.</summary>
        public ConceptSchemeMutableCore()
            : base(SdmxStructureEnumType.ConceptScheme)
        {
        }

        /// <inheritdoc />
        public override IConceptSchemeObject ImmutableInstance
        {
            get
            {
                return new ConceptSchemeCore(this);
            }
        }
    }
}
