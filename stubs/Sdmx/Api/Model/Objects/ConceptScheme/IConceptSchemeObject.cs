// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme
{
    using System.Collections.Generic;

    /// <summary>A concept scheme.</summary>
    public interface IConceptSchemeObject : IMaintainableObject
    {
        /// <summary>Gets the concepts.</summary>
        IList<IConceptObject> Items { get; }
    }
}
