// Stand-in for the outside SDMX object model (Org.Sdmxsource): a content constraint.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Registry
{
    public interface IContentConstraintObject : IMaintainableObject
    {
    }
}
