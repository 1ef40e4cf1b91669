// Stand-in for the outside SDMX object model (Org.Sdmxsource): a condition on the children of a complex structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex
{
    public interface IComplexIdentifiableReferenceObject
    {
    }
}
