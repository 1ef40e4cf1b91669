using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Factory;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Hands out the SQL builders that make the commands of an update
    /// </summary>
    public class CommandDefinitionManager
    {
        private readonly SqlBuilderFactory _sqlBuilderFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandDefinitionManager"/> class.
        /// </summary>
        /// <param name="sqlBuilderFactory">The factory of the table's builders.</param>
        public CommandDefinitionManager(SqlBuilderFactory sqlBuilderFactory)
        {
            this._sqlBuilderFactory = sqlBuilderFactory;
        }

        /// <summary>
        /// Gets the builder of a statement on a table.
        /// </summary>
        /// <param name="databaseInformationType">The table; the factory's.</param>
        /// <param name="sqlStatementType">The statement type.</param>
        /// <returns>The builder.</returns>
        public SqlBuilder GetBuilder(DatabaseInformationType databaseInformationType, SqlStatementType sqlStatementType)
        {
            return this._sqlBuilderFactory.Create(sqlStatementType);
        }
    }
}
