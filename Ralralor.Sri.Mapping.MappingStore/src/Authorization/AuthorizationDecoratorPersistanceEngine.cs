using System;
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Org.Sdmxsource.Sdmx.Api.Exception;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Authorization
{
    /// <summary>
    /// The authorization persistence engine.
    /// </summary>
    /// <typeparam name="TEntity">
    ///     The entity type
    /// </typeparam>
    /// <seealso cref="Ralralor.Sri.Mapping.Api.Engine.IEntityPersistenceEngine{TEntity}" />
    /// <seealso cref="Ralralor.Sri.Mapping.Api.Engine.IEntityPersistanceStreamEngine" />
    internal class AuthorizationDecoratorPersistanceEngine<TEntity> :
        IEntityPersistenceEngine<TEntity>,
        IEntityPersistanceStreamEngine where TEntity : IEntity
    {
        /// <summary>
        /// The entity persistence engine
        /// </summary>
        private readonly IEntityPersistenceEngine<TEntity> _entityPersistenceEngine;

        /// <summary>
        /// The authorization manager
        /// </summary>
        private readonly IEntityAuthorizationManager _authorizationManager;

        /// <summary>
        /// Current store identifier for authorization purpose only
        /// </summary>
        private readonly string _mappingStoreId;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationDecoratorPersistanceEngine{TEntity}"/> class.
        /// </summary>
        /// <param name="entityPersistenceEngine">
        /// The entity persistence engine.
        /// </param>
        /// <param name="authorizationManager">
        /// The authentication manager.
        /// </param>
        /// <param name="mappingStoreId">
        /// Current store identifier used for authorization checks.
        /// </param>
        public AuthorizationDecoratorPersistanceEngine(IEntityPersistenceEngine<TEntity> entityPersistenceEngine, IEntityAuthorizationManager authorizationManager, string mappingStoreId)
        {
            this._entityPersistenceEngine = entityPersistenceEngine;
            this._authorizationManager = authorizationManager;
            this._mappingStoreId = mappingStoreId;
        }

        /// <summary>
        /// Update the entity
        /// </summary>
        /// <param name="patchRequest">
        /// The patch Request.
        /// </param>
        /// <param name="entityType">
        /// The entity Type.
        /// </param>
        /// <param name="entityId">
        /// The entity Id.
        /// </param>
        public void Update(PatchRequest patchRequest, EntityType entityType, string entityId)
        {
            if (this._authorizationManager.CanAccess(this._mappingStoreId, entityId, entityType, AccessType.Update))
            {
                this._entityPersistenceEngine.Update(patchRequest, entityType, entityId);
                return;
            }

            throw new SdmxUnauthorisedException();
        }

        /// <summary>
        /// Add an entity
        /// </summary>
        /// <param name="entity">
        /// The entity
        /// </param>
        /// <returns>
        /// The id of the new record
        /// </returns>
        public long Add(TEntity entity)
        {
            entity.StoreId = _mappingStoreId;
            if (this._authorizationManager.CanAccess(entity, AccessType.Create))
            {
                return this._entityPersistenceEngine.Add(entity);
            }
            throw new SdmxUnauthorisedException();
        }

        /// <summary>
        /// Add entities
        /// </summary>
        /// <param name="entities">
        /// The list of entities
        /// </param>
        /// <returns>
        /// The id of the new records
        /// </returns>
        public IEnumerable<long> Add(IList<TEntity> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }

            foreach (var entity in entities)
            {
                entity.StoreId = _mappingStoreId;
            }

            if (entities.All(entity => this._authorizationManager.CanAccess(entity, AccessType.Create)))
            {
                return this._entityPersistenceEngine.Add(entities);
            }
            throw new SdmxUnauthorisedException();
        }

        /// <summary>
        /// Delete an entity
        /// </summary>
        /// <param name="entityId">The entity identifier</param>
        /// <param name="entityType">The type of the entity</param>
        public void Delete(string entityId, EntityType entityType)
        {
            if (this._authorizationManager.CanAccess(this._mappingStoreId, entityId, entityType, AccessType.Delete))
            {
                this._entityPersistenceEngine.Delete(entityId, entityType);
                return;
            }
            throw new SdmxUnauthorisedException();

        }

        /// <summary>
        /// The delete children.
        /// </summary>
        /// <param name="entityId">
        /// The entity Id.
        /// </param>
        /// <param name="childrenEntityType">
        /// The children entity type.
        /// </param>
        public void DeleteChildren(string entityId, EntityType childrenEntityType)
        {
            if (this._authorizationManager.CanAccess(this._mappingStoreId, entityId, childrenEntityType, AccessType.Delete))
            {
                this._entityPersistenceEngine.DeleteChildren(entityId, childrenEntityType);
                return;
            }

            throw new SdmxUnauthorisedException();
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <param name="responseWriter">
        /// The response writer.
        /// </param>
        /// <returns>
        /// The List of <see cref="StatusType"/>.
        /// </returns>
        public List<StatusType> Add(IEntityStreamingReader input, IEntityStreamingWriter responseWriter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Process the JSON input and output the JSON results
        /// </summary>
        /// <param name="input">
        /// The streaming input.
        /// </param>
        /// <param name="responseWriter">
        /// The streaming response writer.
        /// </param>
        /// <param name="mapping">
        /// The Identifier mapping for children entities.
        /// </param>
        public void Import(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping)
        {
            this._entityPersistenceEngine.Import(input, responseWriter, mapping);
        }
    }
}
