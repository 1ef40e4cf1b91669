/*
 * Persists dataset entities on top of the generic entity persistence engine. On insert it also
 * adds permission links and dataset properties, and it refuses deletes of datasets that a mapping
 * set still uses. Add first lets the base class insert the dataset to get its new id. It then uses
 * that id as the parent of each permission link and as the id of the dataset property row. Delete
 * first queries for a mapping set that refers to the dataset, and deletes only when none is found.
 */
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Org.Sdmxsource.Sdmx.Api.Exception;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    using Dapper;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public class DatasetPersistenceEngine<TEntity> : EntityPersistenceEngine<TEntity>
            where TEntity : IEntity
    {
        /// <summary>
        /// Passed to the permission helper so the URN keys of the permissions can be turned into
        /// database ids.
        /// </summary>
        private IEntityIdFromUrn _entityIdFromUrn;

        private DatasetPropertyPersistenceEngine _datasetPropertyPersistenceEngine;

        public DatasetPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo,
            IEntityIdFromUrn entityIdFromUrn)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
            this._entityIdFromUrn = entityIdFromUrn;
            // Built with the same dependencies as this engine, so dataset properties go to the
            // same mapping store through the same command pipeline.
            _datasetPropertyPersistenceEngine = new DatasetPropertyPersistenceEngine(
                databaseManager,
                updateInfoFactoryManager,
                mappingStoreIdentifier,
                entityPropertiesExtractor,
                commmandsFromUpdateInfo);

        }

        public override long Add(TEntity entity)
        {
            // get the MSDB Id
            var newId = base.Add(entity);
            var permissionEntity = entity as IPermissionEntity;
            List<UpdateInfoAction> updateInfoActions = new List<UpdateInfoAction>();
            if (permissionEntity?.Permissions != null)
            {
                foreach (var permission in permissionEntity.Permissions)
                {
                    // Only the keys of the permission dictionary (URNs) are used; each URN yields
                    // one link action whose parent is newId.
                    updateInfoActions.Add(this.UpdateInfoActionForPermissions(permission.Key, newId));
                }
            }

            Database database = _databaseManager.GetDatabase(_mappingStoreIdentifier);
            foreach (UpdateInfoAction updateInfoAction in updateInfoActions)
            {
                // get commands            
                var commands = _commmandsFromUpdateInfo.Get(entity.EntityId, updateInfoAction, database);
                // Each action's commands run separately and only after base.Add, because the link
                // rows reference the new dataset id.
                database.ExecuteCommandsWithReturnId(commands);
            }

            if (entity is DatasetEntity datasetEntity && datasetEntity.DatasetPropertyEntity != null)
            {
                // The property row takes the dataset's new id as its own id, which is why it can
                // only be added after base.Add has returned.
                datasetEntity.DatasetPropertyEntity.EntityId = newId.ToString();
                datasetEntity.DatasetPropertyEntity.StoreId = entity.StoreId;
                _datasetPropertyPersistenceEngine.Add(datasetEntity.DatasetPropertyEntity);
            }

            return newId;
        }

        private UpdateInfoAction UpdateInfoActionForPermissions(string urn, long parentId)
        {
            // The dataflow and the category link types are both given to the helper, which builds
            // the action for urn with parentId as the dataset id.
            return new UpdateInfoActionForPermissions(_entityIdFromUrn, DatabaseInformationType.DataflowDataSet, DatabaseInformationType.CategoryDataSet).For(urn, parentId);
        }

        public override void Delete(string entityId, EntityType entityType)
        {
            MappingSetEntityRetriever mappingSetEntityRetriever =
                new MappingSetEntityRetriever(_databaseManager.GetDatabase(_mappingStoreIdentifier), _mappingStoreIdentifier);
            var query = new EntityQuery();
            // Searches for mapping sets whose dataset criterion exactly equals entityId;
            // Detail.Full is requested, but only whether one exists is checked.
            query.AddAdditionalCriteria(EntityType.DatasetEntity.ToString(), new Criteria<string>(OperatorType.Exact, entityId));
            var mappingSet = mappingSetEntityRetriever.GetEntities(query, Detail.Full).FirstOrDefault();
            if (mappingSet != null)
            {
                // Throwing here stops the delete before base.Delete runs, so a dataset still used
                // by a mapping set is not removed.
                throw new SdmxConflictException("DataSet could not been deleted because it is used by a MappingSet");
            }

            base.Delete(entityId, entityType);
        }
    }
}
