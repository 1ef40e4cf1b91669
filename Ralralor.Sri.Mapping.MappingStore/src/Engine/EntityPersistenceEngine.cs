using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Adds, updates and deletes the entities of one type in the table that <see cref="DatabaseMapperManager"/> describes for it
    /// </summary>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    public class EntityPersistenceEngine<TEntity> : IEntityPersistenceEngine<TEntity>, IEntityPersistanceStreamEngine
        where TEntity : IEntity
    {
        /// <summary>The database manager.</summary>
        protected readonly DatabaseManager _databaseManager;

        /// <summary>The store id.</summary>
        protected readonly string _mappingStoreIdentifier;

        /// <summary>The creator of the commands.</summary>
        protected readonly ICommmandsFromUpdateInfo _commmandsFromUpdateInfo;

        private readonly UpdateInfoFactoryManager _updateInfoFactoryManager;

        private readonly IEntityPropertiesExtractor _entityPropertiesExtractor;

        private readonly EntityImporterWithIdMapping _entityImporterWithIdMapping = new EntityImporterWithIdMapping();

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityPersistenceEngine{TEntity}"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="updateInfoFactoryManager">The creator of the actions.</param>
        /// <param name="mappingStoreIdentifier">The store id.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entities' values.</param>
        /// <param name="commmandsFromUpdateInfo">The creator of the commands.</param>
        public EntityPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo)
        {
            this._databaseManager = databaseManager;
            this._updateInfoFactoryManager = updateInfoFactoryManager;
            this._mappingStoreIdentifier = mappingStoreIdentifier;
            this._entityPropertiesExtractor = entityPropertiesExtractor;
            this._commmandsFromUpdateInfo = commmandsFromUpdateInfo;
        }

        /// <summary>
        /// Adds the entity and sets its new entity id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The new entity id.</returns>
        public virtual long Add(TEntity entity)
        {
            var entityId = this.Execute(null, this.GetInsertAction(entity));
            entity.SetEntityId(entityId);
            return entityId;
        }

        /// <summary>
        /// Adds the entities and sets their new entity ids.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The new entity ids.</returns>
        public IEnumerable<long> Add(IList<TEntity> entities)
        {
            return entities.Select(this.Add).ToList();
        }

        /// <summary>
        /// Updates the values of the entity that <paramref name="patchRequest"/> replaces.
        /// </summary>
        /// <param name="patchRequest">The patch request.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityId">The entity id.</param>
        public virtual void Update(PatchRequest patchRequest, EntityType entityType, string entityId)
        {
            this.Execute(entityId, this._updateInfoFactoryManager.ForUpdate(patchRequest, entityType));
        }

        /// <summary>
        /// Deletes the entity with its children.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="entityType">The entity type.</param>
        public virtual void Delete(string entityId, EntityType entityType)
        {
            this.Execute(entityId, this._updateInfoFactoryManager.ForDelete(entityType, null));
        }

        /// <summary>
        /// Deletes the children of one type of the entity.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="childrenEntityType">The type of the children.</param>
        public void DeleteChildren(string entityId, EntityType childrenEntityType)
        {
            this.Execute(null, this._updateInfoFactoryManager.ForDelete(childrenEntityType, entityId));
        }

        /// <summary>
        /// Adds the entities read from <paramref name="input"/> and writes each added entity or its status.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer, or null.</param>
        /// <returns>The status of each entity.</returns>
        public List<StatusType> Add(IEntityStreamingReader input, IEntityStreamingWriter responseWriter)
        {
            return this._entityImporterWithIdMapping.Import<TEntity>(input, responseWriter, new EntityIdMapping(), this.Add, (entity, mapping, writer) => true);
        }

        /// <summary>
        /// Adds the entities read from <paramref name="input"/> under new ids, their parent ids taken from <paramref name="mapping"/>.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <param name="mapping">The ids given to the imported entities and their parents.</param>
        public void Import(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping)
        {
            this._entityImporterWithIdMapping.Import<TEntity>(input, responseWriter, mapping, this.Add, (entity, idMapping, writer) =>
            {
                this.MapIds((TEntity)entity, idMapping);
                return true;
            });
        }

        /// <summary>
        /// Creates the insert of <paramref name="entity"/>.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The action.</returns>
        protected virtual UpdateInfoAction GetInsertAction(TEntity entity)
        {
            return this._updateInfoFactoryManager.ForInsert(entity, this._entityPropertiesExtractor);
        }

        /// <summary>
        /// Points the references of an imported entity at the new ids.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="mapping">The new ids.</param>
        protected virtual void MapIds(TEntity entity, EntityIdMapping mapping)
        {
            var table = new DatabaseMapperManager(DatabaseMapperManager.GetInformationType(entity.TypeOfEntity)).Table;
            entity.ParentId = mapping.Get(table.ParentEntityType, entity.ParentId);
        }

        /// <summary>
        /// Runs the commands of <paramref name="updateInfoAction"/> in one transaction.
        /// </summary>
        /// <param name="entityId">The id of the entity changed, or null.</param>
        /// <param name="updateInfoAction">The action.</param>
        /// <returns>The key generated first, or -1.</returns>
        protected long Execute(string entityId, UpdateInfoAction updateInfoAction)
        {
            var database = this._databaseManager.GetDatabase(this._mappingStoreIdentifier);
            return database.ExecuteCommandsWithReturnId(this._commmandsFromUpdateInfo.Get(entityId, updateInfoAction, database));
        }
    }
}
