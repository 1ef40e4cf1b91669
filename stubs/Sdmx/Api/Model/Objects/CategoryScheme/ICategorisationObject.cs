// Stand-in for the outside SDMX object model (Org.Sdmxsource): a categorisation.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme
{
    public interface ICategorisationObject : IMaintainableObject
    {
    }
}
