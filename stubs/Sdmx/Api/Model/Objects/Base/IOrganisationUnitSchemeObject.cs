// Stand-in for the outside SDMX object model (Org.Sdmxsource): an organisation unit scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    public interface IOrganisationUnitSchemeObject : IMaintainableObject
    {
    }
}
