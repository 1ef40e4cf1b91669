namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A header template as stored in the mapping store
    /// </summary>
    public class HeaderTemplate : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderTemplate"/> class.
        /// </summary>
        public HeaderTemplate()
            : base(EntityType.HeaderTemplate)
        {
        }

        /// <summary>Gets or sets a value indicating whether the messages are tests.</summary>
        public bool Test { get; set; }

        /// <summary>Gets or sets the agency of the dataset.</summary>
        public string DataSetAgencyId { get; set; }

        /// <summary>Gets or sets the source.</summary>
        public string Source { get; set; }

        /// <summary>Gets or sets the transmission name.</summary>
        public string TransmissionName { get; set; }

        /// <summary>Gets or sets the sender.</summary>
        public Party Sender { get; set; }

        /// <summary>Gets or sets the receivers.</summary>
        public IList<Party> Receiver { get; set; }
    }
}
