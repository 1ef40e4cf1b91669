using System;
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Engine.Authorization;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Creates, for a store, the persistence engine of each entity type; when it is given an authorization
    /// manager, each engine checks with it first
    /// </summary>
    public class EntityPersistenceManager : IEntityPersistenceManager
    {
        private readonly Dictionary<Type, Func<string, object>> _engines;

        private readonly IEntityAuthorizationManager _authorizationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityPersistenceManager"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="authorizationManager">The authorization manager, or null to allow all.</param>
        public EntityPersistenceManager(DatabaseManager databaseManager, IEntityAuthorizationManager authorizationManager = null)
        {
            this._authorizationManager = authorizationManager;
            var updateInfoFactoryManager = new UpdateInfoFactoryManager();
            var extractor = new EntityPropertiesExtractor();
            var commands = new CommandsFromUpdateInfo();
            Func<string, IEntityIdFromUrn> idFromUrn = storeId => new EntityIdFromUrn(databaseManager.GetDatabase(storeId));
            Func<string, DatabaseInformationType, DatabaseInformationType, UpdateInfoActionForPermissions> permissions =
                (storeId, dataflowTable, categoryTable) => new UpdateInfoActionForPermissions(idFromUrn(storeId), dataflowTable, categoryTable);
            this._engines = new Dictionary<Type, Func<string, object>>
            {
                { typeof(DdbConnectionEntity), storeId => new PermissionEntityPersistenceEngine<DdbConnectionEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, permissions(storeId, DatabaseInformationType.DataflowDdbConnection, DatabaseInformationType.CategoryDdbConnection)) },
                { typeof(IConnectionEntity), storeId => new PermissionEntityPersistenceEngine<IConnectionEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, permissions(storeId, DatabaseInformationType.DataflowDdbConnection, DatabaseInformationType.CategoryDdbConnection)) },
                { typeof(DatasetEntity), storeId => new DatasetPersistenceEngine<DatasetEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, idFromUrn(storeId)) },
                { typeof(DataSetColumnEntity), storeId => new EntityPersistenceEngine<DataSetColumnEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(ColumnDescriptionSourceEntity), storeId => new EntityPersistenceEngine<ColumnDescriptionSourceEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(LocalCodeEntity), storeId => new LocalCodePersistenceEngine(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(TranscodingRuleEntity), storeId => new TranscodingRuleEntityPersistenceEngine(databaseManager.GetDatabase(storeId)) },
                { typeof(MappingSetEntity), storeId => new MappingSetPersistenceEngine(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, idFromUrn(storeId)) },
                { typeof(RegistryEntity), storeId => new EntityPersistenceEngine<RegistryEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(HeaderEntity), storeId => new HeaderEntityPersistenceEngine(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, idFromUrn(storeId)) },
                { typeof(NsiwsEntity), storeId => new EntityPersistenceEngine<NsiwsEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(UserEntity), storeId => new PermissionEntityPersistenceEngine<UserEntity>(databaseManager, updateInfoFactoryManager, storeId, extractor, commands, permissions(storeId, DatabaseInformationType.DataflowUser, DatabaseInformationType.CategoryUser)) },
                { typeof(ComponentMappingEntity), storeId => new ComponentMappingPersistenceEngine(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) },
                { typeof(TranscodingEntity), storeId => new TranscodingPersistenceEngine(databaseManager, updateInfoFactoryManager, storeId, extractor, commands) }
            };
        }

        /// <summary>
        /// Adds the entity to its store and sets its new entity id.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="entity">The entity.</param>
        /// <returns>The entity.</returns>
        public TEntity Add<TEntity>(TEntity entity)
            where TEntity : IEntity
        {
            this.GetEngine<TEntity>(entity.StoreId).Add(entity);
            return entity;
        }

        /// <summary>
        /// Adds the entities, all of one store, and sets their new entity ids.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="entities">The entities.</param>
        /// <returns>The entities.</returns>
        public IEnumerable<TEntity> AddEntities<TEntity>(IList<TEntity> entities)
            where TEntity : IEntity
        {
            if (entities.Count > 0)
            {
                this.GetEngine<TEntity>(entities.First().StoreId).Add(entities);
            }

            return entities;
        }

        /// <summary>
        /// Creates the persistence engine of an entity type for a store.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <returns>The engine.</returns>
        public IEntityPersistenceEngine<TEntity> GetEngine<TEntity>(string storeId)
            where TEntity : IEntity
        {
            var engine = (IEntityPersistenceEngine<TEntity>)this._engines[typeof(TEntity)](storeId);
            return this._authorizationManager == null ? engine : new AuthorizationDecoratorPersistanceEngine<TEntity>(engine, this._authorizationManager, storeId);
        }
    }
}
