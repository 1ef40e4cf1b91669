using Dapper;
using Ralralor.Sri.Mapping.MappingStore.Factory;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using System.Collections.Generic;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Class that create <see cref="CommandDefinition"/> from an <see cref="IEntity"/> or a collection of <see cref="IEntity"/>
    /// </summary>
    public class CommandsFromUpdateInfo : ICommmandsFromUpdateInfo
    {
        /// <summary>
        /// Get a collection of <see cref="CommandDefinition"/> from an <see cref="IEntity"/>.
        /// </summary>
        /// <param name="entityId">The id of the <see cref="IEntity"/> to updated.</param>
        /// <param name="updateInfoAction">The <see cref="UpdateInfoAction"/> for which we need to create the <see cref="CommandDefinition"/>.</param>
        /// <param name="database">The <see cref="Database"/> object holding the connection information.</param>
        /// <returns>The collection of <see cref="CommandDefinition"/>.</returns>
        public IEnumerable<CommandDefinition> Get(string entityId, UpdateInfoAction updateInfoAction, Database database)
        {
            var databaseMapperManager = new DatabaseMapperManager(updateInfoAction.DataInformationType);
            var sqlBuilderFactory = new SqlBuilderFactory(databaseMapperManager);
            var commandManager = new CommandDefinitionManager(sqlBuilderFactory);
            var sqlBuilder = commandManager.GetBuilder(updateInfoAction.DataInformationType, updateInfoAction.SqlStatementType);
            return sqlBuilder.GetCommands(updateInfoAction, entityId, database);
        }
    }
}
