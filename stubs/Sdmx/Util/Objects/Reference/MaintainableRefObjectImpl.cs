// Stand-in for the outside SDMX object model (Org.Sdmxsource): agency, id and version of a maintainable.
namespace Org.Sdmxsource.Sdmx.Util.Objects.Reference
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public class MaintainableRefObjectImpl : IMaintainableRefObject
    {
        public MaintainableRefObjectImpl()
        {
        }

        public MaintainableRefObjectImpl(string agencyId, string maintainableId, string version)
        {
            this.AgencyId = agencyId;
            this.MaintainableId = maintainableId;
            this.Version = version;
        }

        public string AgencyId { get; set; }

        public string MaintainableId { get; set; }

        public string Version { get; set; }

        public override string ToString()
        {
            return this.AgencyId + ":" + this.MaintainableId + "(" + this.Version + ")";
        }
    }
}
