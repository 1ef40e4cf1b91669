// Stand-in for the outside SDMX object model (Org.Sdmxsource): a category of a category scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme
{
    using System.Collections.Generic;

    public interface ICategoryObject : INameableObject
    {
        IList<ICategoryObject> Items { get; }
    }
}
