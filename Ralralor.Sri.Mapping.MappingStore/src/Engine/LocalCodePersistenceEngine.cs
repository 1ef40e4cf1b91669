using System.Data;
using Dapper;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores the local codes of a column: an ITEM row each, linked to the column by LOCAL_CODE
    /// </summary>
    public class LocalCodePersistenceEngine : EntityPersistenceEngine<LocalCodeEntity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCodePersistenceEngine"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="updateInfoFactoryManager">The creator of the actions.</param>
        /// <param name="mappingStoreIdentifier">The store id.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entities' values.</param>
        /// <param name="commmandsFromUpdateInfo">The creator of the commands.</param>
        public LocalCodePersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
        }

        /// <summary>
        /// Adds the local code with INSERT_LOCAL_CODE and sets its new entity id.
        /// </summary>
        /// <param name="entity">The local code.</param>
        /// <returns>The new entity id.</returns>
        public override long Add(LocalCodeEntity entity)
        {
            var parameters = new DynamicParameters();
            parameters.Add("p_id", entity.ObjectId, DbType.String);
            parameters.Add("p_column_id", entity.GetParentId(), DbType.Int64);
            parameters.Add("p_pk", null, DbType.Int64, ParameterDirection.Output);
            using (var connection = this._databaseManager.GetDatabase(this._mappingStoreIdentifier).CreateConnection())
            {
                connection.Execute("INSERT_LOCAL_CODE", parameters, commandType: CommandType.StoredProcedure);
            }

            var entityId = parameters.Get<long>("p_pk");
            entity.SetEntityId(entityId);
            return entityId;
        }
    }
}
