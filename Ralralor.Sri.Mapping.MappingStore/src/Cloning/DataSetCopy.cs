using System;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects;
using Ralralor.Sri.Mapping.Api.Utils;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    /// <summary>
    /// The data set copy.
    /// </summary>
    internal class DataSetCopy
    {
        /// <summary>
        /// The entity clone helper.
        /// </summary>
        private readonly EntityCloneHelper _entityCloneHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSetCopy"/> class.
        /// </summary>
        /// <param name="entityCloneHelper">
        /// The entity clone helper.
        /// </param>
        public DataSetCopy(EntityCloneHelper entityCloneHelper)
        {
            this._entityCloneHelper = entityCloneHelper;
        }

        /// <summary>
        /// The clone data set.
        /// </summary>
        /// <param name="entityId">
        /// The entity id.
        /// </param>
        /// <returns>
        /// The <see cref="DataSetMapObject"/>.
        /// </returns>
        public DataSetMapObject CloneDataset(string entityId)
        {
            DatasetEntity dataSet = this._entityCloneHelper.RetrieveEntities<DatasetEntity>(entityId).FirstOrDefault();
            if (dataSet == null)
            {
                return null;
            }

            return this.CloneDataset(dataSet);
        }

        /// <summary>
        /// Copy a dataset from one store id to another. The dataset will be set to use the supplied connection map.
        /// </summary>
        /// <param name="sourceDataSet">
        /// The source Data Set
        /// </param>
        /// <param name="connectionMap">
        /// The connection Map
        /// </param>
        /// <returns>
        /// The <see cref="DataSetMapObject"/>.
        /// </returns>
        public DataSetMapObject CopyDataset(DatasetEntity sourceDataSet, EntityMap<IConnectionEntity> connectionMap)
        {
            if (sourceDataSet == null)
            {
                throw new ArgumentNullException(nameof(sourceDataSet));
            }

            DataSetMapObject result = new DataSetMapObject() { SourceEntity = sourceDataSet };
            //// Copy table
            var targetConnectionEntity = connectionMap.GetTargetEntity(sourceDataSet.ParentId);
            if (targetConnectionEntity == null)
            {
                throw new ArgumentException("Connection doesn't match ");
            }

            result.TargetEntity = this._entityCloneHelper.CopyAndSaveUniqueName(sourceDataSet, targetConnectionEntity.EntityId, targetConnectionEntity.StoreId);
            // this is to improve performance 
            using (SingleRequestScope scope = new SingleRequestScope())
            {
                scope.TrySetAuthorizationState(true);
                scope.RecordOnlyRoot = true;
                this._entityCloneHelper.RetrieveCopyAndSave<DataSetColumnEntity>(
                    sourceDataSet,
                    result.TargetEntity.EntityId,
                    result.TargetEntity.StoreId,
                    (sourceEntity, targetEntity) =>
                        {
                            result.ColumnMap.Add(sourceEntity, targetEntity);
                            this._entityCloneHelper.RetrieveCopyAndSave<ColumnDescriptionSourceEntity>(sourceEntity,
                                targetEntity.EntityId,
                                targetEntity.StoreId,
                                result.DescriptionSourceMap.Add);
                            this._entityCloneHelper.RetrieveCopyAndSave<LocalCodeEntity>(sourceEntity,
                                targetEntity.EntityId,
                                targetEntity.StoreId,
                                result.LocalCodeMap.Add);
                        });
            }

            return result;
        }

        /// <summary>
        /// The clone data set.
        /// </summary>
        /// <param name="dataSet">
        /// The data set.
        /// </param>
        /// <returns>
        /// The <see cref="DataSetMapObject"/>.
        /// </returns>
        public DataSetMapObject CloneDataset(DatasetEntity dataSet)
        {
            if (dataSet == null)
            {
                throw new ArgumentNullException(nameof(dataSet));
            }

            DataSetMapObject result = new DataSetMapObject() { SourceEntity = dataSet };
            // Copy table
            result.TargetEntity = this._entityCloneHelper.CopyAndSaveUniqueName(dataSet, dataSet.ParentId);
            // this is to improve performance 
            using (SingleRequestScope scope = new SingleRequestScope())
            {
                scope.TrySetAuthorizationState(true);
                scope.RecordOnlyRoot = true;
                this._entityCloneHelper.RetrieveCopyAndSave<DataSetColumnEntity>(
                    dataSet,
                    result.TargetEntity.EntityId,
                    (sourceEntity, targetEntity) =>
                        {
                            result.ColumnMap.Add(sourceEntity, targetEntity);
                            this._entityCloneHelper.RetrieveCopyAndSave<ColumnDescriptionSourceEntity>(sourceEntity, targetEntity.EntityId, result.DescriptionSourceMap.Add);
                            this._entityCloneHelper.RetrieveCopyAndSave<LocalCodeEntity>(sourceEntity, targetEntity.EntityId, result.LocalCodeMap.Add);
                        });
            }

            return result;
        }
    }
}
