// Stand-in for the outside SDMX object model (Org.Sdmxsource): the representation of a component.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>How the values of a component are represented.</summary>
    public interface IRepresentation
    {
        /// <summary>Gets the codelist (or concept scheme) reference of a coded representation, or null.</summary>
        ICrossReference Representation { get; }

        /// <summary>Gets the text type of an uncoded representation (e.g. String), or null.</summary>
        string TextType { get; }
    }
}
