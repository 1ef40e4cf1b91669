// Stand-in for the outside SDMX object model (Org.Sdmxsource): agency, id and version of a maintainable.
namespace Org.Sdmxsource.Sdmx.Util.Objects.Reference
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>The agency, id and version of a maintainable; settable so that query rows map onto it.</summary>
    public class MaintainableRefObjectImpl : IMaintainableRefObject
    {
        /// <summary>Initializes a new instance of the <see cref="MaintainableRefObjectImpl"/> class.</summary>
        public MaintainableRefObjectImpl()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="MaintainableRefObjectImpl"/> class.</summary>
        /// <param name="agencyId">The agency id.</param>
        /// <param name="maintainableId">The maintainable id.</param>
        /// <param name="version">The version.</param>
        public MaintainableRefObjectImpl(string agencyId, string maintainableId, string version)
        {
            this.AgencyId = agencyId;
            this.MaintainableId = maintainableId;
            this.Version = version;
        }

        /// <inheritdoc />
        public string AgencyId { get; set; }

        /// <inheritdoc />
        public string MaintainableId { get; set; }

        /// <inheritdoc />
        public string Version { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.AgencyId + ":" + this.MaintainableId + "(" + this.Version + ")";
        }
    }
}
