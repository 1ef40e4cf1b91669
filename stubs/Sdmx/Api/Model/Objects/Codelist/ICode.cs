// Stand-in for the outside SDMX object model (Org.Sdmxsource): a code of a codelist.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist
{
    public interface ICode : INameableObject
    {
    }
}
