// Stand-in for the outside SDMX object model (Org.Sdmxsource): a component map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    /// <summary>A map from one source component to one target component.</summary>
    public interface IComponentMapObject : IAnnotableObject
    {
        /// <summary>Gets the source component id.</summary>
        string MapConceptRef { get; }

        /// <summary>Gets the target component id.</summary>
        string MapTargetConceptRef { get; }

        /// <summary>Gets the id of the codelist map in the same structure set, or null.</summary>
        string RepMapRef { get; }

        /// <summary>Gets the structure map holding this one.</summary>
        IStructureMapObject StructureMap { get; }
    }
}
