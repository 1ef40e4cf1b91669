// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept of a concept scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme
{
    public interface IConceptObject : INameableObject
    {
    }
}
