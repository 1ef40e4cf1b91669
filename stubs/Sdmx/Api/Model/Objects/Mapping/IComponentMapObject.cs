// Stand-in for the outside SDMX object model (Org.Sdmxsource): a component map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    public interface IComponentMapObject : IAnnotableObject
    {
        string MapConceptRef { get; }

        string MapTargetConceptRef { get; }

        string RepMapRef { get; }

        IStructureMapObject StructureMap { get; }
    }
}
