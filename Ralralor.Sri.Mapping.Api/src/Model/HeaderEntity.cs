namespace Ralralor.Sri.Mapping.Api.Model
{
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The header template of a dataflow as an SDMX header; its parent is the dataflow URN
    /// </summary>
    public class HeaderEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderEntity"/> class.
        /// </summary>
        public HeaderEntity()
            : base(EntityType.HeaderTemplate)
        {
        }

        /// <summary>Gets or sets the SDMX header.</summary>
        public IHeader SdmxHeader { get; set; }
    }
}
