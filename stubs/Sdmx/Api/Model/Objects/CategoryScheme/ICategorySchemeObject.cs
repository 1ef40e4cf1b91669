// Stand-in for the outside SDMX object model (Org.Sdmxsource): a category scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme
{
    using System.Collections.Generic;

    public interface ICategorySchemeObject : IMaintainableObject
    {
        IList<ICategoryObject> Items { get; }
    }
}
