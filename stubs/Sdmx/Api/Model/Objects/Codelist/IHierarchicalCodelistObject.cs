// Stand-in for the outside SDMX object model (Org.Sdmxsource): a hierarchical codelist.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist
{
    public interface IHierarchicalCodelistObject : IMaintainableObject
    {
    }
}
