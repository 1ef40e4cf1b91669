using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Builder
{
    /// <summary>
    /// Builds the INSERT of a row with the action's values
    /// </summary>
    public class InsertSqlBuilder : SqlBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertSqlBuilder"/> class.
        /// </summary>
        /// <param name="databaseMapperManager">The mapper of the table.</param>
        public InsertSqlBuilder(DatabaseMapperManager databaseMapperManager)
            : base(databaseMapperManager)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<CommandDefinition> GetCommands(UpdateInfoAction updateInfoAction, string entityId, Database database)
        {
            var parameters = new DynamicParameters();
            var columns = this.GetColumns(updateInfoAction);
            var names = columns.Select(column => AddParameter(parameters, database, updateInfoAction.PathAndValues[column.ModelName])).ToList();
            var sql = $"INSERT INTO {this.Table.TableName} ({string.Join(", ", columns.Select(column => column.ColumnName))}) VALUES ({string.Join(", ", names)})";
            return new[] { new CommandDefinition(sql, parameters) };
        }
    }
}
