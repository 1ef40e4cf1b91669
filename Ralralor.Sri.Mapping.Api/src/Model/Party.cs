namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// A sender or receiver of a header template
    /// </summary>
    public class Party
    {
        /// <summary>Gets or sets the party id.</summary>
        public string EntityId { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the contacts.</summary>
        public IList<Contact> Contact { get; set; }
    }
}
