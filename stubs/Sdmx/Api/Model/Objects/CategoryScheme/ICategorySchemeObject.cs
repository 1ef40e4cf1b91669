// Stand-in for the outside SDMX object model (Org.Sdmxsource): a category scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme
{
    public interface ICategorySchemeObject : IMaintainableObject
    {
    }
}
