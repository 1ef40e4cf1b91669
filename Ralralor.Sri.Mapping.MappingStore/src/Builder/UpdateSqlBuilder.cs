using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Builder
{
    /// <summary>
    /// Builds the UPDATE of the action's values in the row of an entity id
    /// </summary>
    public class UpdateSqlBuilder : SqlBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateSqlBuilder"/> class.
        /// </summary>
        /// <param name="databaseMapperManager">The mapper of the table.</param>
        public UpdateSqlBuilder(DatabaseMapperManager databaseMapperManager)
            : base(databaseMapperManager)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<CommandDefinition> GetCommands(UpdateInfoAction updateInfoAction, string entityId, Database database)
        {
            var columns = this.GetColumns(updateInfoAction);
            if (columns.Count == 0)
            {
                return Enumerable.Empty<CommandDefinition>();
            }

            var parameters = new DynamicParameters();
            var assignments = columns.Select(column => column.ColumnName + " = " + AddParameter(parameters, database, updateInfoAction.PathAndValues[column.ModelName])).ToList();
            var sql = $"UPDATE {this.Table.From} SET {string.Join(", ", assignments)} WHERE {this.Table.PrimaryKey} = {AddParameter(parameters, database, entityId)}";
            return new[] { new CommandDefinition(sql, parameters) };
        }
    }
}
