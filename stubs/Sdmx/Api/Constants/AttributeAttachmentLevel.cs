// Stand-in for the outside SDMX object model (Org.Sdmxsource): where a data attribute is attached.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum AttributeAttachmentLevel
    {
        Null = 0,
        DataSet,
        DimensionGroup,
        Group,
        Observation
    }
}
