using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Builder
{
    /// <summary>
    /// Builds the commands of an <see cref="UpdateInfoAction"/> on one table, its values bound to parameters
    /// </summary>
    public abstract class SqlBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlBuilder"/> class.
        /// </summary>
        /// <param name="databaseMapperManager">The mapper of the table.</param>
        protected SqlBuilder(DatabaseMapperManager databaseMapperManager)
        {
            this.Table = databaseMapperManager.Table;
        }

        /// <summary>Gets the table.</summary>
        protected DataTableInformation Table { get; }

        /// <summary>
        /// Gets the commands of <paramref name="updateInfoAction"/>.
        /// </summary>
        /// <param name="updateInfoAction">The action.</param>
        /// <param name="entityId">The id of the entity changed, or null.</param>
        /// <param name="database">The database.</param>
        /// <returns>The commands.</returns>
        public abstract IEnumerable<CommandDefinition> GetCommands(UpdateInfoAction updateInfoAction, string entityId, Database database);

        /// <summary>
        /// Gets the columns of the action's values, in table order.
        /// </summary>
        /// <param name="updateInfoAction">The action.</param>
        /// <returns>The columns.</returns>
        protected IList<DataColumnInformation> GetColumns(UpdateInfoAction updateInfoAction)
        {
            return this.Table.Columns.Where(column => updateInfoAction.PathAndValues.ContainsKey(column.ModelName)).ToList();
        }

        /// <summary>
        /// Adds a parameter with <paramref name="value"/>.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="database">The database.</param>
        /// <param name="value">The value.</param>
        /// <returns>The parameter's name in SQL.</returns>
        protected static string AddParameter(DynamicParameters parameters, Database database, object value)
        {
            var name = "p" + parameters.ParameterNames.Count().ToString(CultureInfo.InvariantCulture);
            parameters.Add(name, value);
            return database.BuildParameterName(name);
        }
    }
}
