using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;

namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>
    /// A mapping store table: its key and the columns that hold the values of an entity or a link
    /// </summary>
    public class DataTableInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableInformation"/> class.
        /// </summary>
        /// <param name="tableName">The table written to.</param>
        /// <param name="primaryKey">The generated key column, the entity id; null for a link table.</param>
        /// <param name="columns">The columns of the values.</param>
        public DataTableInformation(string tableName, string primaryKey, params DataColumnInformation[] columns)
        {
            this.TableName = tableName;
            this.From = tableName;
            this.PrimaryKey = primaryKey;
            this.Columns = columns;
        }

        /// <summary>Gets the table written to.</summary>
        public string TableName { get; }

        /// <summary>Gets or sets the tables read, updated and deleted from; by default <see cref="TableName"/>.</summary>
        public string From { get; set; }

        /// <summary>Gets the generated key column.</summary>
        public string PrimaryKey { get; }

        /// <summary>Gets the columns of the values.</summary>
        public IList<DataColumnInformation> Columns { get; }

        /// <summary>Gets or sets the type of the entities stored; <see cref="EntityType.None"/> for other tables.</summary>
        public EntityType EntityType { get; set; }

        /// <summary>Gets or sets the type of the entities' parent.</summary>
        public EntityType ParentEntityType { get; set; }

        /// <summary>
        /// Gets the column of a model name.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <returns>The column name, or null.</returns>
        public string GetColumnName(string modelName)
        {
            return this.Columns.FirstOrDefault(column => column.ModelName == modelName)?.ColumnName;
        }
    }
}
