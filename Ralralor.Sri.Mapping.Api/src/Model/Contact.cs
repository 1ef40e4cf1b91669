namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// A contact of a party
    /// </summary>
    public class Contact
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the department.</summary>
        public string Department { get; set; }

        /// <summary>Gets or sets the role.</summary>
        public string Role { get; set; }

        /// <summary>Gets or sets the e-mail addresses.</summary>
        public IList<string> Email { get; set; }
    }
}
