// Stand-in for the outside SDMX object model (Org.Sdmxsource): a component of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A dimension, attribute or primary measure.</summary>
    public interface IComponent : IIdentifiableObject
    {
        /// <summary>Gets the concept reference.</summary>
        ICrossReference ConceptRef { get; }

        /// <summary>Gets the local representation, or null.</summary>
        IRepresentation Representation { get; }

        /// <summary>Returns true when the representation references a codelist or concept scheme.</summary>
        /// <returns>True when coded.</returns>
        bool HasCodedRepresentation();
    }
}
