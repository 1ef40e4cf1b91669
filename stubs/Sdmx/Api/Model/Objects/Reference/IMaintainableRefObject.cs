// Stand-in for the outside SDMX object model (Org.Sdmxsource): agency, id and version of a maintainable.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    /// <summary>The agency, id and version of a maintainable.</summary>
    public interface IMaintainableRefObject
    {
        /// <summary>Gets the agency id.</summary>
        string AgencyId { get; }

        /// <summary>Gets the maintainable id.</summary>
        string MaintainableId { get; }

        /// <summary>Gets the version.</summary>
        string Version { get; }
    }
}
