using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Adds the entities of one type with their dataflow and category permissions
    /// </summary>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    public class PermissionEntityPersistenceEngine<TEntity> : EntityPersistenceEngine<TEntity>
        where TEntity : IPermissionEntity
    {
        private readonly UpdateInfoActionForPermissions _updateInfoActionForPermissions;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionEntityPersistenceEngine{TEntity}"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="updateInfoFactoryManager">The creator of the actions.</param>
        /// <param name="mappingStoreIdentifier">The store id.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entities' values.</param>
        /// <param name="commmandsFromUpdateInfo">The creator of the commands.</param>
        /// <param name="updateInfoActionForPermissions">The creator of the inserts of the permissions, into the tables of the type.</param>
        public PermissionEntityPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo,
            UpdateInfoActionForPermissions updateInfoActionForPermissions)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
            this._updateInfoActionForPermissions = updateInfoActionForPermissions;
        }

        /// <summary>
        /// Adds the entity with its permissions and sets its new entity id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The new entity id.</returns>
        public override long Add(TEntity entity)
        {
            var entityId = base.Add(entity);
            foreach (var permission in entity.Permissions ?? Enumerable.Empty<KeyValuePair<string, string>>())
            {
                this.Execute(entity.EntityId, this._updateInfoActionForPermissions.For(permission.Key, entityId));
            }

            return entityId;
        }
    }
}
