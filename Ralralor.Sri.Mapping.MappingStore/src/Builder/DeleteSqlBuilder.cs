using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Builder
{
    /// <summary>
    /// Builds the DELETE of the row of an entity id, or of the rows with the action's values
    /// </summary>
    public class DeleteSqlBuilder : SqlBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteSqlBuilder"/> class.
        /// </summary>
        /// <param name="databaseMapperManager">The mapper of the table.</param>
        public DeleteSqlBuilder(DatabaseMapperManager databaseMapperManager)
            : base(databaseMapperManager)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<CommandDefinition> GetCommands(UpdateInfoAction updateInfoAction, string entityId, Database database)
        {
            var parameters = new DynamicParameters();
            var conditions = this.GetColumns(updateInfoAction).Select(column => column.ColumnName + " = " + AddParameter(parameters, database, updateInfoAction.PathAndValues[column.ModelName])).ToList();
            if (entityId != null)
            {
                conditions.Add(this.Table.PrimaryKey + " = " + AddParameter(parameters, database, entityId));
            }

            if (conditions.Count == 0)
            {
                throw new ArgumentException("Neither an entity id nor values to delete by", nameof(entityId));
            }

            var sql = $"DELETE {this.Table.TableName} FROM {this.Table.From} WHERE {string.Join(" AND ", conditions)}";
            return new[] { new CommandDefinition(sql, parameters) };
        }
    }
}
