/*
 * Hands out the engines that read entities from a mapping store. A static map keyed by the
 * requested entity type holds one factory per type. Each factory receives a Database built for the
 * store, the store id and the DatabaseManager, though only the mapping set and transcoding engines
 * use more than the database. Every call to GetRetrieverEngine or GetEntities builds a new
 * Database and a new engine; this class keeps nothing between calls.
 */
using System;
using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Creates, for a store, the retriever engine of each entity type
    /// </summary>
    public class EntityRetrieverManager : IEntityRetrieverManager
    {
        /// <summary>
        /// The key is the TEntity the caller asks for. HeaderTemplate and HeaderEntity are separate
        /// keys with different engines, so callers must ask for the one whose engine they need. A
        /// type missing from this map has no retriever.
        /// </summary>
        private static readonly Dictionary<Type, Func<Database, string, DatabaseManager, object>> Engines = new Dictionary<Type, Func<Database, string, DatabaseManager, object>>
        {
            { typeof(DdbConnectionEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<DdbConnectionEntity>(database) },
            { typeof(IConnectionEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<DdbConnectionEntity>(database) },
            { typeof(DatasetEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<DatasetEntity>(database) },
            { typeof(DataSetColumnEntity), (database, storeId, manager) => new DatasetColumnRetrieverEngine(database) },
            { typeof(ColumnDescriptionSourceEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<ColumnDescriptionSourceEntity>(database) },
            { typeof(LocalCodeEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<LocalCodeEntity>(database) },
            { typeof(TranscodingRuleEntity), (database, storeId, manager) => new TranscodingRuleRetrieverEngine(database) },
            { typeof(MappingSetEntity), (database, storeId, manager) => new MappingSetEntityRetriever(database, storeId) },
            { typeof(RegistryEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<RegistryEntity>(database) },
            { typeof(HeaderTemplate), (database, storeId, manager) => new HeaderRetrieverEngine(database) },
            { typeof(HeaderEntity), (database, storeId, manager) => new SdmxHeaderTemplateRetrieverEngine(database) },
            { typeof(NsiwsEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<NsiwsEntity>(database) },
            { typeof(UserEntity), (database, storeId, manager) => new DefaultsEntityRetrieverEngine<UserEntity>(database) },
            { typeof(ComponentMappingEntity), (database, storeId, manager) => new ComponentMappingRetrieverEngine(database) },
            { typeof(TranscodingEntity), (database, storeId, manager) => new TranscodingRetrieverEngine(database, manager, storeId) },
            { typeof(TemplateMapping), (database, storeId, manager) => new TemplateMappingRetriever(database) }
        };

        /// <summary>
        /// Source of the per-store Database; it is also passed on, with the store id, to the
        /// transcoding engine.
        /// </summary>
        private readonly DatabaseManager _databaseManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRetrieverManager"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        public EntityRetrieverManager(DatabaseManager databaseManager)
        {
            this._databaseManager = databaseManager;
        }

        /// <summary>
        /// Gets the entities of a store that match <paramref name="query"/>.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail.</param>
        /// <returns>The entities.</returns>
        public IEnumerable<TEntity> GetEntities<TEntity>(string storeId, IEntityQuery query, Detail detail)
            where TEntity : IEntity
        {
            // Delegates to a freshly built engine, which interprets the query and the detail
            // level.
            return this.GetRetrieverEngine<TEntity>(storeId).GetEntities(query, detail);
        }

        /// <summary>
        /// Creates the retriever engine of an entity type for a store.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <returns>The engine.</returns>
        public IEntityRetrieverEngine<TEntity> GetRetrieverEngine<TEntity>(string storeId)
            where TEntity : IEntity
        {
            // Looks up the factory by typeof(TEntity). An unlisted type throws
            // KeyNotFoundException, and an engine that does not implement
            // IEntityRetrieverEngine<TEntity> throws InvalidCastException at the cast. GetDatabase
            // runs on each call and builds a new Database from the store's connection string
            // settings.
            return (IEntityRetrieverEngine<TEntity>)Engines[typeof(TEntity)](this._databaseManager.GetDatabase(storeId), storeId, this._databaseManager);
        }
    }
}
