// Stand-in for the outside SDMX object model (Org.Sdmxsource): the kinds of SDMX structures.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>
    /// The SdmxSource enum has more kinds than this stub, such as Agency and DataProvider.
    /// </summary>
    public enum SdmxStructureEnumType
    {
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
