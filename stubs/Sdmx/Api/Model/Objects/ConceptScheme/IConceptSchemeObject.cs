// Stand-in for the outside SDMX object model (Org.Sdmxsource): a concept scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme
{
    using System.Collections.Generic;

    public interface IConceptSchemeObject : IMaintainableObject
    {
        IList<IConceptObject> Items { get; }
    }
}
