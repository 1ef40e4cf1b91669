namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A connection to a dissemination database (DDB)
    /// </summary>
    public class DdbConnectionEntity : SimpleNameableEntity, IConnectionEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DdbConnectionEntity"/> class.
        /// </summary>
        public DdbConnectionEntity()
            : base(EntityType.MsDbDataProvider)
        {
        }

        /// <summary>Gets or sets the database type, e.g. mysql.</summary>
        public string DbType { get; set; }

        /// <summary>Gets or sets the ADO.NET connection string.</summary>
        public string AdoConnString { get; set; }

        /// <inheritdoc />
        public IDictionary<string, string> Permissions { get; set; }
    }
}
