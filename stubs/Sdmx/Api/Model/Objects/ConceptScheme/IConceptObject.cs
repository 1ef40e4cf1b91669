// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept of a concept scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme
{
    /// <summary>A concept.</summary>
    public interface IConceptObject : INameableObject
    {
    }
}
