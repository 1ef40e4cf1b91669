// Stand-in for the outside SDMX object model (Org.Sdmxsource): a component of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IComponent : IIdentifiableObject
    {
        ICrossReference ConceptRef { get; }

        IRepresentation Representation { get; }

        bool HasCodedRepresentation();
    }
}
