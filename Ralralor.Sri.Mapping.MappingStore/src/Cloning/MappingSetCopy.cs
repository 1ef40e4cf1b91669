using System;
using System.Globalization;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Utils;
using Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Util;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    /// <summary>
    /// Class that handles the Mapping Set copy to another dataset or dataflow
    /// </summary>
    internal class MappingSetCopy
    {
        /// <summary>
        /// The entity clone helper
        /// </summary>
        private readonly EntityCloneHelper _entityCloneHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingSetCopy"/> class.
        /// </summary>
        /// <param name="entityCloneHelper">
        /// The entity clone helper.
        /// </param>
        public MappingSetCopy(EntityCloneHelper entityCloneHelper)
        {
            _entityCloneHelper = entityCloneHelper;
        }

        /// <summary>
        /// Clones the mapping set with the specified <paramref name="entityId"/>.
        /// </summary>
        /// <param name="entityId">
        /// The entity identifier.
        /// </param>
        /// <param name="dataflow">
        /// The dataflow target of the mapping set.
        /// </param>
        /// <returns>
        /// the mapping set that was copied to the selected dataflow otherwise <c>null</c>
        /// </returns>
        public MappingSetFullObject CloneMappingSet(string entityId, IDataflowObject dataflow)
        {
            var sourceMappingSet = _entityCloneHelper.RetrieveEntities<MappingSetEntity>(entityId)
                .FirstOrDefault();

            if (sourceMappingSet == null)
            {
                return null;
            }

            return this.CloneMappingSet(sourceMappingSet, dataflow);
        }
        
        /// <summary>
        /// Copies the Mapping Set to a Dataset that has already columns.
        /// </summary>
        /// <param name="sourceMappingSet">
        /// The source mapping set to be copied to another dataflow
        /// </param>
        /// <param name="dataSetMapObject">
        /// The target dataflow e.g. a already mapped dataset
        /// </param>
        /// <returns>
        /// The <see cref="MappingSetFullObject"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="sourceMappingSet"/> or <paramref name="dataSetMapObject"/> is null
        /// </exception>
        public MappingSetFullObject CopyMappingSet(MappingSetEntity sourceMappingSet, DataSetMapObject dataSetMapObject)
        {
            if (sourceMappingSet == null)
            {
                throw new ArgumentNullException("sourceMappingSet");
            }

            if (dataSetMapObject == null)
            {
                throw new ArgumentNullException("dataSetMapObject");
            }
            var mappingSetMapObject = new MappingSetFullObject();
            var targetParent = dataSetMapObject.TargetEntity;
            var targetParentStoreId = targetParent.StoreId;
            if (_entityCloneHelper.AnyEntitiesForParent<MappingSetEntity>(sourceMappingSet.ParentId, targetParentStoreId))
            {
                throw new ResourceConflictException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "The dataflow '{0}' has already a Mapping Set at the target mapping store : {1}",
                        sourceMappingSet.ParentId,
                        targetParentStoreId));
            }
            var targetMappingSet = _entityCloneHelper.CopyAndSaveUniqueName(
                sourceMappingSet,
                sourceMappingSet.ParentId,
                targetParentStoreId,
                entity => CloneMappingSetEntity(entity, targetParent, dataSetMapObject));
            mappingSetMapObject.Entity = targetMappingSet;
            using (var scope = new SingleRequestScope())
            {
                scope.TrySetAuthorizationState(true);
                scope.RecordOnlyRoot = true;
                this.CopyMappingSetChildren(sourceMappingSet, dataSetMapObject, mappingSetMapObject);
            }

            return mappingSetMapObject;
        }

        /// <summary>
        /// Copies the Mapping Set to a Dataflow which doesn't have a  dataset which is mapped by a dataset mapping object
        /// </summary>
        /// <param name="sourceMappingSet">
        /// The source mapping set to be copied to another dataflow
        /// </param>
        /// <param name="targetDataflow">
        /// The target dataflow
        /// </param>
        /// <returns>
        /// The <see cref="MappingSetFullObject"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="sourceMappingSet"/> or <paramref name="targetDataflow"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If target dataflow and source dataflow are the same
        /// </exception>
        public MappingSetFullObject CloneMappingSet(MappingSetEntity sourceMappingSet, IDataflowObject targetDataflow)
        {
            if (sourceMappingSet == null)
            {
                throw new ArgumentNullException("sourceMappingSet");
            }

            if (targetDataflow == null)
            {
                throw new ArgumentNullException("targetDataflow");
            }
            var targetParent = targetDataflow.Urn.ToString();
            if (targetParent.Equals(sourceMappingSet.ParentId))
            {
                throw new ArgumentException("Cannot copy mapping set to the same dataflow");
            }
            var mappingSetMapObject = new MappingSetFullObject();
            var targetMappingSet = _entityCloneHelper.CopyAndSaveUniqueName(sourceMappingSet, targetParent);
            using (var scope = new SingleRequestScope())
            {
                scope.TrySetAuthorizationState(true);
                scope.RecordOnlyRoot = true;
                this._entityCloneHelper.RetrieveCopyAndSave<ComponentMappingEntity>(
                    sourceMappingSet,
                    targetMappingSet.EntityId,
                    (sourceEntity, targetEntity) =>
                        this.CloneComponentMappingAndChildren(
                            targetEntity,
                            mappingSetMapObject,
                            sourceEntity,
                            null));
            }
            
            return mappingSetMapObject;
        }
        
        /// <summary>
        /// Clones the component mapping and maps its columns to the target dataset columns.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="dataSetMapObject">
        /// The data set map object.
        /// </param>
        /// <returns>
        /// The cloned <see cref="ComponentMappingEntity"/>.
        /// </returns>
        private static ComponentMappingEntity CloneComponentMapping(ComponentMappingEntity sourceEntity,  DataSetMapObject dataSetMapObject)
        {
            var targetEntity = sourceEntity.CreateDeepCopy<ComponentMappingEntity>();
            targetEntity.Component?.EntityId = null;
            if (ObjectUtil.ValidCollection(sourceEntity.GetColumns()))
            {
                if (dataSetMapObject?.ColumnMap != null)
                {
                    targetEntity.GetColumns().Clear();
                    foreach (var columnEntity in sourceEntity.GetColumns())
                    {
                        targetEntity.GetColumns().Add(dataSetMapObject.ColumnMap.GetTargetEntity(columnEntity));
                    }
                }
            }

            return targetEntity;
        }

        /// <summary>
        /// Clones a mapping set while changing the identifier
        /// </summary>
        /// <param name="entity">The entity to be cloned</param>
        /// <param name="targetParent">The parent</param>
        /// <param name="dataSetMapObject">The parent's copy with the copies of its columns</param>
        /// <returns>a clone of the entity</returns>
        private static MappingSetEntity CloneMappingSetEntity(MappingSetEntity entity, DatasetEntity targetParent, DataSetMapObject dataSetMapObject)
        {
            var result = entity.CreateDeepCopy<MappingSetEntity>();
            result.DataSetId = targetParent?.EntityId;
            dataSetMapObject.MapColumns(result.TimePreFormattedEntity);
            return result;
        }

        /// <summary>
        /// Copies the mapping set children: dsd component and transcoding
        /// </summary>
        /// <param name="sourceMappingSet">
        /// The source mapping set
        /// </param>
        /// <param name="dataSetMapObject">
        /// The dataset mapping
        /// </param>
        /// <param name="mappingSetFullObject">
        /// The target mapping set
        /// </param>
        private void CopyMappingSetChildren(
            MappingSetEntity sourceMappingSet,
            DataSetMapObject dataSetMapObject,
            MappingSetFullObject mappingSetFullObject)
        {
            this._entityCloneHelper.RetrieveCopyAndSave<ComponentMappingEntity>(
                    sourceMappingSet,
                    mappingSetFullObject.Entity.EntityId,
                    mappingSetFullObject.Entity.StoreId,
                    entity => CloneComponentMapping(entity, dataSetMapObject),
                    (sourceEntity, targetEntity) =>
                        this.CloneComponentMappingAndChildren(
                            targetEntity,
                            mappingSetFullObject,
                            sourceEntity,
                            dataSetMapObject));
        }

        /// <summary>
        /// Clone the component mapping and the children of the mapping
        /// </summary>
        /// <param name="targetEntity">
        /// The target Component mapping
        /// </param>
        /// <param name="mappingSetFullObject">
        /// The target mapping set object
        /// </param>
        /// <param name="sourceEntity">
        /// The source Component Mapping
        /// </param>
        /// <param name="dataSetMapObject">
        /// The dataset map object.
        /// </param>
        private void CloneComponentMappingAndChildren(
            ComponentMappingEntity targetEntity,
            MappingSetFullObject mappingSetFullObject,
            ComponentMappingEntity sourceEntity,
            DataSetMapObject dataSetMapObject)
        {
            var componentMappingFullObject = new ComponentMappingFullObject { Entity = targetEntity };
            mappingSetFullObject.Mappings.Add(componentMappingFullObject);

            if (sourceEntity.HasTranscoding())
            {
                this._entityCloneHelper.RetrieveCopyAndSave<TranscodingEntity>(
                    sourceEntity,
                    targetEntity.EntityId,
                    targetEntity.StoreId,
                    (sourceTranscoding) => this.CloneTranscodingEntity(sourceTranscoding, dataSetMapObject),
                    (sourceTranscoding, targetTranscoding) =>
                        this.CloneTranscodingAndChildren(componentMappingFullObject, targetTranscoding, sourceTranscoding, dataSetMapObject));
            }
        }

        /// <summary>
        /// Clone the transcoding entity and its children
        /// </summary>
        /// <param name="sourceTranscodingEntity">
        /// The source transcoding entity
        /// </param>
        /// <param name="dataSetMapObject">
        /// The data set map object.
        /// </param>
        /// <returns>
        /// The <see cref="TranscodingEntity"/>.
        /// </returns>
        private TranscodingEntity CloneTranscodingEntity(TranscodingEntity sourceTranscodingEntity, DataSetMapObject dataSetMapObject)
        {
            var targetTranscodingEntity = sourceTranscodingEntity.CreateDeepCopy<TranscodingEntity>();
            if (targetTranscodingEntity.HasTimeTrascoding() && dataSetMapObject?.ColumnMap != null)
            {
                foreach (var timeTranscodingEntity in targetTranscodingEntity.TimeTranscoding)
                {
                    if (timeTranscodingEntity.DateColumn != null)
                    {
                        timeTranscodingEntity.DateColumn = dataSetMapObject.ColumnMap.GetTargetEntity(timeTranscodingEntity.DateColumn);
                    }

                    if (timeTranscodingEntity.Year?.Column != null)
                    {
                        timeTranscodingEntity.Year.Column = dataSetMapObject.ColumnMap.GetTargetEntity(timeTranscodingEntity.Year.Column);
                    }
                    
                    var period = timeTranscodingEntity.Period;
                    if (period != null)
                    {
                        if (period.Column != null)
                        {
                            period.Column = dataSetMapObject.ColumnMap.GetTargetEntity(period.Column);
                        }

                        if (ObjectUtil.ValidCollection(period.Rules))
                        {
                            foreach (var transcodingRuleEntity in period.Rules)
                            {
                                if (transcodingRuleEntity.LocalCodes?.Count == 1)
                                {
                                    transcodingRuleEntity.LocalCodes[0] =
                                        dataSetMapObject.LocalCodeMap.GetTargetEntity(
                                            transcodingRuleEntity.LocalCodes[0]);
                                }
                            }
                        }
                    }
                }
            }

            return targetTranscodingEntity;
        }

        /// <summary>
        /// Clone the transcoding entity and its rules
        /// </summary>
        /// <param name="componentMappingFullObject">
        /// The component mapping full object target that will have the target transcoding and rules
        /// </param>
        /// <param name="targetTranscoding">
        /// The target transcoding entity
        /// </param>
        /// <param name="sourceTranscoding">
        /// The source transcoding entity
        /// </param>
        /// <param name="dataSetMapObject">
        /// The data set map object.
        /// </param>
        private void CloneTranscodingAndChildren(
            ComponentMappingFullObject componentMappingFullObject,
            TranscodingEntity targetTranscoding,
            TranscodingEntity sourceTranscoding,
            DataSetMapObject dataSetMapObject)
        {
            // add the already cloned to the full object
            componentMappingFullObject.Transcoding.Entity = targetTranscoding;
            if (!sourceTranscoding.HasTimeTrascoding())
            {
                this._entityCloneHelper.RetrieveCopyAndSave<TranscodingRuleEntity>(
                    sourceTranscoding,
                    targetTranscoding.EntityId,
                    targetTranscoding.StoreId,
                    (sourceRule) => this.CloneRule(sourceRule, dataSetMapObject),
                    (sourceRule, targetRule) =>
                    {
                        // add clone to the component mapping full object
                        componentMappingFullObject.Transcoding.Rules.Add(targetRule);
                    });
            }
        }

        /// <summary>
        /// Clone the transcoding rule entity
        /// </summary>
        /// <param name="sourceRuleEntity">
        /// The source rule entity.
        /// </param>
        /// <param name="dataSetMapObject">
        /// The data set map object.
        /// </param>
        /// <returns>
        /// The <see cref="TranscodingRuleEntity"/>.
        /// </returns>
        private TranscodingRuleEntity CloneRule(TranscodingRuleEntity sourceRuleEntity, DataSetMapObject dataSetMapObject)
        {
            var result = sourceRuleEntity.CreateDeepCopy<TranscodingRuleEntity>();
            if (dataSetMapObject == null || !ObjectUtil.ValidCollection(sourceRuleEntity.LocalCodes))
            {
                return result;
            }

            result.DsdCodeEntity?.EntityId = null;
            result.LocalCodes.Clear();

            foreach (var localCodeEntity in sourceRuleEntity.LocalCodes)
            {
                result.LocalCodes.Add(dataSetMapObject.LocalCodeMap.GetTargetEntity(localCodeEntity));
            }

            return result;
        }
    }
}
