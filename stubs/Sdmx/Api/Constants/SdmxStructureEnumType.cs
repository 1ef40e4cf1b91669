// Stand-in for the outside SDMX object model (Org.Sdmxsource): the kinds of SDMX structures.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The kinds of SDMX structures; maintainables come first, in the order they depend on each other.</summary>
    public enum SdmxStructureEnumType
    {
        /// <summary>No structure.</summary>
        Null = 0,
        AgencyScheme,
        DataProviderScheme,
        DataConsumerScheme,
        OrganisationUnitScheme,
        CodeList,
        HierarchicalCodelist,
        ConceptScheme,
        CategoryScheme,
        Dsd,
        Dataflow,
        Msd,
        MetadataFlow,
        Categorisation,
        ContentConstraint,
        StructureSet,
        Code,
        Concept,
        Category,
        Dimension,
        TimeDimension,
        MeasureDimension,
        DataAttribute,
        PrimaryMeasure,
        StructureMap,
        CodeListMap
    }
}
