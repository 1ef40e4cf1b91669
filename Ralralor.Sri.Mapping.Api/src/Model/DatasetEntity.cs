namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A dataset, a query on a DDB connection
    /// </summary>
    public class DatasetEntity : SimpleNameableEntity, IPermissionEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatasetEntity"/> class.
        /// </summary>
        public DatasetEntity()
            : base(EntityType.DatasetEntity)
        {
        }

        /// <summary>Gets or sets the editor that made the query.</summary>
        public string EditorType { get; set; }

        /// <summary>Gets or sets the SQL query.</summary>
        public string Query { get; set; }

        /// <summary>Gets or sets the ORDER BY clause.</summary>
        public string OrderByClause { get; set; }

        /// <summary>Gets or sets the query of the query editor in JSON.</summary>
        public string JSONQuery { get; set; }

        /// <summary>Gets or sets the dataset properties.</summary>
        public DatasetPropertyEntity DatasetPropertyEntity { get; set; }

        /// <inheritdoc />
        public IDictionary<string, string> Permissions { get; set; }
    }
}
