// Stand-in for the outside SDMX object model (Org.Sdmxsource): agency, id and version of a maintainable.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    public interface IMaintainableRefObject
    {
        string AgencyId { get; }

        string MaintainableId { get; }

        string Version { get; }
    }
}
