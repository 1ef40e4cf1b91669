using System.Collections.Generic;
using Dapper;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Creates the commands of an <see cref="UpdateInfoAction"/>
    /// </summary>
    public interface ICommmandsFromUpdateInfo
    {
        /// <summary>
        /// Gets the commands of <paramref name="updateInfoAction"/>.
        /// </summary>
        /// <param name="entityId">The id of the entity changed, or null.</param>
        /// <param name="updateInfoAction">The action.</param>
        /// <param name="database">The database.</param>
        /// <returns>The commands.</returns>
        IEnumerable<CommandDefinition> Get(string entityId, UpdateInfoAction updateInfoAction, Database database);
    }
}
