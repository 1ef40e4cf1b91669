// Stand-in for the outside SDMX object model (Org.Sdmxsource): an agency scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    public interface IAgencyScheme : IMaintainableObject
    {
    }
}
