// Stand-in for the outside SDMX object model (Org.Sdmxsource): a metadata structure definition.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.MetadataStructure
{
    public interface IMetadataStructureDefinitionObject : IMaintainableObject
    {
    }
}
