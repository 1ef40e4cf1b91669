// Stand-in for the outside SDMX object model (Org.Sdmxsource): a metadataflow.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.MetadataStructure
{
    public interface IMetadataFlow : IMaintainableObject
    {
    }
}
