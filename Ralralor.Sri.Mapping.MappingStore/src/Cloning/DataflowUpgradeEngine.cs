/*
 * Copies the mapping set of a source dataflow onto a target dataflow that has none, rewriting its
 * component mappings, transcodings and codes to fit the target structure. Upgrade resolves both
 * dataflows and gets a structure set, either merged from the given files or built on the fly. Copy
 * checks that structure set against both data structures, then BuildFullObject clones the source
 * dataset and builds an in-memory tree of mapping set, component mappings, transcodings and rules.
 * SaveMap then persists that tree parent first, because each child is saved under the EntityId its
 * parent received.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ralralor.Sdmxsource.Extension.Extension;
using Ralralor.Sri.Mapping.Api.Builder;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Utils;
using Ralralor.Sri.Mapping.MappingStore.Engine.Capabilities;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
using Org.Sdmxsource.Util.Extensions;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    // ReSharper disable once ClassNeverInstantiated.Global - used by DI container
    public class DataflowUpgradeEngine : IDataflowUpgrade
    {
        /// <summary>
        /// Dataset cloner built on the same EntityCloneHelper as the rest of the class, so cloned
        /// datasets and copied mappings go through one helper.
        /// </summary>
        private readonly DataSetCopy _dataSetCopy;
        private readonly EntityCloneHelper _entityCloneHelper;
        private readonly SdmxStoreCloneHelper _sdmxStoreCloneHelper;

        public DataflowUpgradeEngine(EntityCloneHelper entityCloneHelper, SdmxStoreCloneHelper sdmxStoreCloneHelper)
        {
            _entityCloneHelper = entityCloneHelper;
            _dataSetCopy = new DataSetCopy(_entityCloneHelper);
            _sdmxStoreCloneHelper = sdmxStoreCloneHelper;
        }

        /// <summary>
        /// Passing null for structureSets selects the on-the-fly structure set. A non-null but
        /// empty sequence still goes to GetMergedStructureSet.
        /// </summary>
        public MappingSetEntity Upgrade(Uri sourceDataflowUrn, Uri targetDataflowUrn, IEnumerable<FileInfo> structureSets)
        {
            var helper = _sdmxStoreCloneHelper;
            // Both dataflows must resolve before any structure set work starts; a missing one ends
            // the call with ResourceNotFoundException and nothing is saved.
            var sourceDataflow = helper.GetDataflow(sourceDataflowUrn);
            if (sourceDataflow == null)
            {
                throw new ResourceNotFoundException($"Source Dataflow not found: {sourceDataflowUrn}");
            }

            var targetDataflow = helper.GetDataflow(targetDataflowUrn);
            if (targetDataflow == null)
            {
                throw new ResourceNotFoundException($"Targer Dataflow not found: {targetDataflowUrn}");
            }

            IStructureSetObject structureSetObject;
            if (structureSets != null)
            {
                structureSetObject = helper.GetMergedStructureSet(structureSets, sourceDataflow, targetDataflow);
            }
            else
            {
                structureSetObject = helper.BuildStructureSetOnTheFly(sourceDataflow.AsReference, targetDataflow.AsReference);
            }

            return Copy(structureSetObject, sourceDataflow, targetDataflow);
        }

        /// <summary>
        /// Order matters here: the mapping set is saved first, then each component mapping under
        /// the mapping set's new EntityId, then its transcoding under the component mapping's
        /// EntityId. Without the earlier saves, the later ones would have no parent id.
        /// </summary>
        private MappingSetEntity SaveMap(MappingSetFullObject mappingSetMap)
        {
            MappingSetEntity mappingSetEntity = _entityCloneHelper.SaveEntity(mappingSetMap.Entity, mappingSetMap.Dataflow.Urn.ToString());
            foreach (ComponentMappingFullObject componentMap in mappingSetMap.Mappings)
            {
                ComponentMappingEntity componentMappingEntity = _entityCloneHelper.SaveEntity(componentMap.Entity, mappingSetEntity.EntityId);
                if (!componentMap.HasTranscoding)
                {
                    continue;
                }

                TranscodingEntity transcodingMapEntity = componentMap.Transcoding.Entity;
                TranscodingEntity savedTranscoding = _entityCloneHelper.SaveEntity(transcodingMapEntity, componentMappingEntity.EntityId);
                // Time transcodings keep their settings inside the transcoding entity, so only
                // non-time transcodings get separate rule rows. This matches
                // BuildTargetTranscodingRules, which yields no rules for them.
                if (!savedTranscoding.HasTimeTrascoding())
                {
                    _entityCloneHelper.SaveEntities(componentMap.Transcoding.Rules, savedTranscoding.EntityId);
                }
            }

            return mappingSetEntity;
        }

        private MappingSetEntity Copy(IStructureSetObject structureSetObject, IDataflowObject sourceDataflow, IDataflowObject destinationDataflow)
        {
            // Single throws InvalidOperationException when the structure set holds zero or several
            // structure maps, so exactly one map must link source and target.
            var structureMapObject = structureSetObject.StructureMapList.Single();
            // The dataflows are resolved again against the map's own TargetRef and SourceRef. The
            // map's references, not the ones passed to Upgrade, decide which structures are
            // validated and copied.
            var targetDataflow = _sdmxStoreCloneHelper.GetDataflow(destinationDataflow, structureMapObject.TargetRef);
            var foundSourceDataflow = _sdmxStoreCloneHelper.GetDataflow(sourceDataflow, structureMapObject.SourceRef);
            ValidateStructureMap(foundSourceDataflow, targetDataflow, structureMapObject);
            // Every read and write of the clone runs inside this one request scope, with
            // authorization set before any entity is touched.
            using (var scope = new SingleRequestScope
            {
                RecordOnlyRoot = true
            })
            {
                scope.TrySetAuthorizationState(true);
                MappingSetFullObject mappingSetMap = BuildFullObject(structureMapObject, foundSourceDataflow.AsReference, targetDataflow);
                if (mappingSetMap == null)
                {
                    // A null from BuildFullObject means there is nothing to copy: no source
                    // mapping set, no dataset id on it, or the dataset clone returned null.
                    throw new ResourceNotFoundException($"No Mapping Set with a Dataset to copy found for Dataflow: {foundSourceDataflow.Urn}");
                }

                return SaveMap(mappingSetMap);
            }
        }

        /// <summary>
        /// Rejects a structure map that would pair coded components using different codelists
        /// without a codelist map to translate between them.
        /// </summary>
        private void ValidateStructureMap(
            IDataflowObject structureMapsSourceDataflow, 
            IDataflowObject structureMapTargetDataflow, 
            IStructureMapObject structureMap)
        {
            var sourceDataStructure = _sdmxStoreCloneHelper.GetDsd(structureMapsSourceDataflow);
            var targetDataStructure = _sdmxStoreCloneHelper.GetDsd(structureMapTargetDataflow);
            // ToDictionary throws ArgumentException on a duplicate key, so two component maps with
            // the same source concept, or two target components with the same id, stop validation.
            Dictionary<string, IComponentMapObject> componentMaps = structureMap.Components.ToDictionary(o => o.MapConceptRef);
            Dictionary<string, IComponent> targetComponents = targetDataStructure.Components.ToDictionary(component => component.Id);
            foreach (var sourceDsdComponent in sourceDataStructure.Components)
            {
                // Without a component map, a source component is matched to the target component
                // with the same id.
                var targetComponentId = sourceDsdComponent.Id;
                ICodelistMapObject codelistMapObject = null;
                if (componentMaps.TryGetValue(sourceDsdComponent.Id, out var componentMap))
                {
                    targetComponentId = componentMap.MapTargetConceptRef;
                    codelistMapObject = componentMap.GetCodelistMap();
                }

                // A pair is skipped when no matching target component exists, when a codelist map
                // already translates the codes, or when either side is uncoded. Only
                // coded-to-coded pairs without translation are checked.
                if (!targetComponents.TryGetValue(targetComponentId, out var targetComponent) ||
                    codelistMapObject != null ||
                    !sourceDsdComponent.HasCodedRepresentation() ||
                    !targetComponent.HasCodedRepresentation())
                {
                    continue;
                }

                var sourceRef = sourceDsdComponent.Representation.Representation;
                var targetRef = targetComponent.Representation.Representation;
                var sourceCodelistUrn = sourceRef.MaintainableUrn.ToString();
                var targetCodelistUrn = targetRef.MaintainableUrn.ToString();
                // Codelists are compared by full maintainable URN, so a version change alone
                // counts as different. Example: FREQ coded by CL_FREQ 1.0 in the source and
                // CL_FREQ 2.0 in the target throws unless the component map carries a codelist
                // map.
                if (!sourceCodelistUrn.Equals(targetCodelistUrn))
                {
                    throw new ValidationException("Mapping of components with different code-lists requires a CodelistMap");
                }
            }
        }

        private MappingSetFullObject BuildFullObject(IStructureMapObject structureMapObject, IStructureReference sourceDataflow, IDataflowObject targetDataflow)
        {
            // The existing-target check runs only after a source mapping set is found. With no
            // source mapping set, the method returns null even if the target already has one.
            MappingSetEntity sourceMappingSetEntity = _entityCloneHelper.RetrieveMappingSet(sourceDataflow.TargetUrn);
            if (sourceMappingSetEntity == null)
            {
                return null;
            }

            var alreadyExistingMappingSetOnTargetDataflow = _entityCloneHelper.RetrieveMappingSet(targetDataflow.Urn);
            if (alreadyExistingMappingSetOnTargetDataflow != null)
            {
                throw new ResourceConflictException($"Dataflow '{targetDataflow.Urn}' already has a Mapping Set defined");
            }

            if (string.IsNullOrWhiteSpace(sourceMappingSetEntity.DataSetId))
            {
                return null;
            }

            // The dataset is cloned first because every column and local code in the copied
            // mappings is redirected through the returned DataSetMapObject.
            DataSetMapObject clonedDataSetMap = _dataSetCopy.CloneDataset(sourceMappingSetEntity.DataSetId);
            if (clonedDataSetMap == null)
            {
                return null;
            }

            MappingSetEntity targetMappingSetEntity = sourceMappingSetEntity.CreateDeepCopy<MappingSetEntity>();
            // The name is made from the source entity with the "Copy of {0} " pattern, given to
            // GetCloneName.
            targetMappingSetEntity.Name = _entityCloneHelper.GetCloneName(sourceMappingSetEntity, "Copy of {0} ");
            // ReSharper disable once PossibleNullReferenceException
            targetMappingSetEntity.DataSetId = clonedDataSetMap.TargetEntity.EntityId;
            // Points the pre-formatted time settings of the copy at the cloned dataset's columns.
            clonedDataSetMap.MapColumns(targetMappingSetEntity.TimePreFormattedEntity);
            var mappingSetFullObject = new MappingSetFullObject
            {
                Dataflow = targetDataflow,
                Entity = targetMappingSetEntity
            };
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once PossibleMultipleEnumeration
            ComponentMappingEntity[] sourceMappingEntities = _entityCloneHelper.RetrieveEntities<ComponentMappingEntity>(sourceMappingSetEntity).ToArray();
            BuildMap(mappingSetFullObject, sourceMappingEntities, structureMapObject, clonedDataSetMap);
            return mappingSetFullObject;
        }

        /// <summary>
        /// Fills mappingSetMap.Mappings in two passes: standard mappings first, redirected to
        /// target components, then all other mapping types via BuildSpecialMappings.
        /// </summary>
        private void BuildMap(
            MappingSetFullObject mappingSetMap,
            IList<ComponentMappingEntity> sourceEntities,
            IStructureMapObject structureMap,
            DataSetMapObject dataSetMapObject)
        {
            var helper = _sdmxStoreCloneHelper;
            IList<ComponentMappingFullObject> componentMappingMaps = mappingSetMap.Mappings;
            // Codelist maps are read from the structure set that owns the structure map, so the
            // map must belong to an IStructureSetObject or the cast throws.
            var targetCodelistMapObjects = ((IStructureSetObject)structureMap.MaintainableParent).CodelistMapList;
            // Lookup from target component id to its store entity id. A standard mapping whose
            // target id is missing from it is left out of the copy.
            var targetComponents = helper.GetTargetComponents(structureMap);
            var componentMaps = structureMap.Components.ToDictionary(o => o.MapConceptRef);
            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var sourceEntity in sourceEntities.Where(m => m.Type.AsApiMappingType() == ComponentMappingType.Standard))
            {
                Component sourceComponent = sourceEntity.Component;
                string sourceEntityObjectId = sourceComponent.ObjectId;
                if (string.IsNullOrWhiteSpace(sourceEntityObjectId))
                {
                    // A standard mapping without a component id cannot be matched to a target
                    // component, so the whole copy stops instead of skipping it.
                    throw new MissingInformationException("Unsupported mapping found. Normal mappings should have a component Id");
                }

                IComponentMapObject componentMap;
                string targetComponentId;
                // When no component map exists, componentMap is left null and the same component
                // id is tried on the target. That null componentMap is also what HandleTranscoding
                // receives.
                if (componentMaps.TryGetValue(sourceEntityObjectId, out componentMap))
                {
                    targetComponentId = componentMap.MapTargetConceptRef;
                }
                else
                {
                    targetComponentId = sourceEntityObjectId;
                }

                if (!targetComponents.TryGetValue(targetComponentId, out long targetComponentEntityId))
                {
                    continue;
                }

                ComponentMappingEntity targetMappingEntity = BuildTargetComponentMappingEntity(
                    sourceEntity, 
                    targetComponentId,
                    dataSetMapObject,
                    targetComponentEntityId);
                var componentMappingFullObject = new ComponentMappingFullObject
                {
                    Entity = targetMappingEntity
                };
                // Transcoding is attached to the full object before it joins the list, so SaveMap
                // sees the complete mapping.
                HandleTranscoding(dataSetMapObject, sourceEntity, targetCodelistMapObjects, componentMap, componentMappingFullObject);
                componentMappingMaps.Add(componentMappingFullObject);
            }

            BuildSpecialMappings(sourceEntities, dataSetMapObject, componentMappingMaps);
        }

        private void HandleTranscoding(
            DataSetMapObject dataSetMapObject,
            ComponentMappingEntity sourceMappingEntity,
            IList<ICodelistMapObject> codelistMapObjects,
            IComponentMapObject componentMap,
            ComponentMappingFullObject componentMappingMap)
        {
            // Mappings without transcoding are copied with columns only; their Transcoding part is
            // left untouched.
            if (!sourceMappingEntity.HasTranscoding())
            {
                return;
            }

            var codeMapper = GetCodeMapper(codelistMapObjects, componentMap);
            TranscodingEntity targetTranscodingEntity = BuildTargetTranscodingEntity(sourceMappingEntity, dataSetMapObject);
            componentMappingMap.Transcoding.Entity = targetTranscodingEntity;
            // BuildTargetTranscodingRules is an iterator, so its rule retrieval and code lookups
            // run only when the returned sequence is enumerated, here while adding to Rules.
            IEnumerable<TranscodingRuleEntity> targetRules = BuildTargetTranscodingRules(
                targetTranscodingEntity,
                sourceMappingEntity,
                codeMapper,
                dataSetMapObject);
            componentMappingMap.Transcoding.Rules.AddAll(targetRules);
        }

        /// <summary>
        /// Non-standard mappings are not tied to a target component, so they keep their source
        /// component and their codes pass through GetCodeEntity unchanged.
        /// </summary>
        private void BuildSpecialMappings(
            IList<ComponentMappingEntity> sourceEntities,
            DataSetMapObject dataSetMapObject,
            IList<ComponentMappingFullObject> componentMappingMaps)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var sourceEntity in sourceEntities.Where(m => m.Type.AsApiMappingType() != ComponentMappingType.Standard))
            {
                // Zero is never used, because a null targetComponentId makes
                // BuildTargetComponentMappingEntity keep the deep-copied Component.
                const long targetComponentEntityId = 0;
                ComponentMappingEntity targetMappingEntity = BuildTargetComponentMappingEntity(
                    sourceEntity,
                    null,
                    dataSetMapObject,
                    targetComponentEntityId);
                var componentMappingFullObject = new ComponentMappingFullObject
                {
                    Entity = targetMappingEntity
                };

                if (sourceEntity.HasTranscoding())
                {
                    TranscodingEntity targetTranscodingEntity = BuildTargetTranscodingEntity(sourceEntity, dataSetMapObject);
                    componentMappingFullObject.Transcoding.Entity = targetTranscodingEntity;
                    IEnumerable<TranscodingRuleEntity> targetRules = BuildTargetTranscodingRules(
                        targetTranscodingEntity,
                        sourceEntity,
                        GetCodeEntity,
                        dataSetMapObject);
                    componentMappingFullObject.Transcoding.Rules.AddAll(targetRules);
                }

                componentMappingMaps.Add(componentMappingFullObject);
            }
        }

        /// <summary>
        /// Yields one copied rule per source rule whose DSD code the codeMapper resolves. A rule
        /// whose code maps to null is dropped without error, so a copied transcoding can have fewer
        /// rules than the source.
        /// </summary>
        private IEnumerable<TranscodingRuleEntity> BuildTargetTranscodingRules(
            TranscodingEntity targetTranscodingEntity,
            ComponentMappingEntity sourceMappingEntity,
            Func<IIdentifiableEntity, IIdentifiableEntity> codeMapper,
            DataSetMapObject dataSetMapObject)
        {
            // Time transcodings yield no rules. Their columns and local codes are rewritten in
            // CloneTimeTranscoding instead.
            if (!targetTranscodingEntity.HasTimeTrascoding())
            {
                IEnumerable<TranscodingRuleEntity> ruleEntities = _entityCloneHelper.RetrieveTranscodingChildEntities<TranscodingRuleEntity>(sourceMappingEntity);
                foreach (var ruleEntity in ruleEntities)
                {
                    var targetRuleEntity = ruleEntity.CreateDeepCopy<TranscodingRuleEntity>();
                    targetRuleEntity.DsdCodeEntity = codeMapper(ruleEntity.DsdCodeEntity);
                    if (targetRuleEntity.DsdCodeEntity != null)
                    {
                        // The deep copy still holds the source dataset's local codes. They are
                        // cleared and rebuilt with the cloned dataset's counterparts, in the same
                        // order.
                        targetRuleEntity.LocalCodes.Clear();
                        if (ruleEntity.LocalCodes != null)
                        {
                            foreach (LocalCodeEntity localCode in ruleEntity.LocalCodes)
                            {
                                var targetLocalCode = dataSetMapObject.LocalCodeMap.GetTargetEntity(localCode);
                                targetRuleEntity.LocalCodes.Add(targetLocalCode);
                            }
                        }

                        yield return targetRuleEntity;
                    }

                }
            }
        }

        /// <summary>
        /// First throws when no transcoding is stored for the source mapping's TranscodingId, so a
        /// mapping flagged as transcoded must have one.
        /// </summary>
        private TranscodingEntity BuildTargetTranscodingEntity(
            ComponentMappingEntity sourceMappingEntity,
            DataSetMapObject dataSetMapObject)
        {
            var sourceTranscodingEntity = _entityCloneHelper.RetrieveEntities<TranscodingEntity>(sourceMappingEntity.TranscodingId).First();
            TranscodingEntity targetTranscodingEntity = sourceTranscodingEntity.CreateDeepCopy<TranscodingEntity>();
            CloneTimeTranscoding(dataSetMapObject, sourceTranscodingEntity, targetTranscodingEntity);
            return targetTranscodingEntity;
        }

        private void CloneTimeTranscoding(DataSetMapObject dataSetMapObject, TranscodingEntity sourceTranscodingEntity, TranscodingEntity targetTranscodingEntity)
        {
            // Without time transcodings the deep copy needs no further changes.
            if (sourceTranscodingEntity.TimeTranscoding == null)
            {
                return;
            }

            foreach (var sourceTimeTranscoding in sourceTranscodingEntity.TimeTranscoding)
            {
                // The target entries come from the deep copy, so they are matched to the source by
                // Frequency. First throws if the copy has no entry with that frequency.
                TimeTranscodingEntity targetTimeTranscodingEntity = targetTranscodingEntity.TimeTranscoding.First(entity => string.Equals(entity.Frequency, sourceTimeTranscoding.Frequency));
                // The date column is remapped only when the source one has an entity id; a column
                // not found in the cloned dataset stops the copy.
                if (sourceTimeTranscoding.DateColumn.HasEntityId())
                {
                    targetTimeTranscodingEntity.DateColumn = dataSetMapObject.ColumnMap.GetTargetEntity(sourceTimeTranscoding.DateColumn);
                    if (targetTimeTranscodingEntity.DateColumn == null)
                    {
                        throw new ResourceNotFoundException("Target DataSet column doesn't exist in DataSetMap");
                    }
                }

                if (sourceTimeTranscoding.Period != null)
                {
                    var targetColumnEntity = dataSetMapObject.ColumnMap.GetTargetEntity(sourceTimeTranscoding.Period.Column);
                    targetTimeTranscodingEntity.Period.Column = targetColumnEntity;
                    // Period rules are paired by position. The loop relies on the target list, a
                    // deep copy, having the same count and order as the source.
                    for (int index = 0; index < sourceTimeTranscoding.Period.Rules.Count; index++)
                    {
                        var sourceTimeRule = sourceTimeTranscoding.Period.Rules[index];
                        // Each period rule's local codes are replaced by the cloned dataset's
                        // matching local codes through LocalCodeMap.
                        targetTimeTranscodingEntity.Period.Rules[index].LocalCodes = sourceTimeRule.LocalCodes.Select(entity => dataSetMapObject.LocalCodeMap.GetTargetEntity(entity)).ToList();
                    }
                }

                if (sourceTimeTranscoding.Year != null)
                {
                    var targetColumnEntity = dataSetMapObject.ColumnMap.GetTargetEntity(sourceTimeTranscoding.Year.Column);
                    targetTimeTranscodingEntity.Year.Column = targetColumnEntity;
                }
            }
        }

        /// <summary>
        /// Builds the target mapping as a deep copy whose component and dataset columns are
        /// rewritten. Each column must exist in the cloned dataset's ColumnMap, otherwise
        /// ResourceNotFoundException ends the copy.
        /// </summary>
        private ComponentMappingEntity BuildTargetComponentMappingEntity(
            ComponentMappingEntity sourceMappingEntity,
            string targetComponentId,
            DataSetMapObject dataSetMapObject,
            long targetComponentEntityId)
        {
            // clone all (some of) the properties
            ComponentMappingEntity targetMappingEntity = sourceMappingEntity.CreateDeepCopy<ComponentMappingEntity>();
            // A null targetComponentId, as passed for special mappings, keeps the copied Component
            // unchanged.
            if (targetComponentId != null)
            {
                // make sure we change the Id and EntityId (we use the entityId in code)
                targetMappingEntity.Component = new Component
                {
                    EntityId = targetComponentEntityId.ToString(CultureInfo.InvariantCulture),
                    ObjectId = targetComponentId
                };
            }

            // Clearing first removes the source dataset columns brought over by the deep copy, so
            // only target columns remain, in the source order.
            targetMappingEntity.GetColumns().Clear();
            foreach (var sourceEntityColumn in sourceMappingEntity.GetColumns())
            {
                var targetEntityColumn = dataSetMapObject.ColumnMap.GetTargetEntity(sourceEntityColumn);
                if (targetEntityColumn == null)
                {
                    throw new ResourceNotFoundException("DataSet Column entity not found");
                }

                targetMappingEntity.GetColumns().Add(targetEntityColumn);
            }

            return targetMappingEntity;
        }

        /// <summary>
        /// Picks how rule codes are translated: through the component map's codelist map when it
        /// has one, otherwise GetCodeEntity keeps each code as it is.
        /// </summary>
        private Func<IIdentifiableEntity, IIdentifiableEntity> GetCodeMapper(IList<ICodelistMapObject> codelistMapObjects, IComponentMapObject componentMap)
        {
            if (codelistMapObjects == null)
            {
                throw new ArgumentNullException(nameof(codelistMapObjects));
            }

            Func<IIdentifiableEntity, IIdentifiableEntity> codeMapper;
            var codelistMap = componentMap.GetCodelistMap();
            if (codelistMap != null)
            {
                // ToDictionary throws ArgumentException when a codelist map lists the same source
                // code twice.
                var codeDictionary = codelistMap.Items.ToDictionary(map => map.SourceId, map => map.TargetId);
                var codelistReference = codelistMap.TargetRef;
                // The lambda captures this map's dictionary and target codelist, so each component
                // mapping gets its own translation.
                codeMapper = (entity) => CloneCodeEntity(codelistReference, entity, codeDictionary);
            }
            else
            {
                codeMapper = GetCodeEntity;
            }

            return codeMapper;
        }

        /// <summary>
        /// Builds a code reference from the target codelist's agency, id and version plus the code
        /// id. This is what GetCodeEntityId uses to find the code's entity id.
        /// </summary>
        private IStructureReference GetCodeReference(IMaintainableRefObject codelistReference, string code)
        {
            return new StructureReferenceImpl(
                codelistReference.AgencyId,
                codelistReference.MaintainableId,
                codelistReference.Version,
                SdmxStructureEnumType.Code,
                code);
        }

        /// <summary>
        /// Used when no codelist map applies: the copy keeps the source code's id and EntityId, so
        /// the target rule points at the same stored code.
        /// </summary>
        private IIdentifiableEntity GetCodeEntity(IIdentifiableEntity sourceCode)
        {
            var code = sourceCode.CreateDeepCopy<IIdentifiableEntity>();
            code.EntityId = sourceCode.EntityId;
            return code;
        }

        /// <summary>
        /// Translates the code id with the codelist map, then looks up that code in the target
        /// codelist. Example: with the map A to ANNUAL, source code A becomes ANNUAL; an unmapped M
        /// stays M. If GetCodeEntityId returns 0 or less, null is returned and the rule is dropped.
        /// </summary>
        private IIdentifiableEntity CloneCodeEntity(IStructureReference targetCodelistReference, IIdentifiableEntity sourceCode, Dictionary<string, string> dictionary)
        {
            var newCode = GetCodeWithCodelistMap(dictionary, sourceCode.ObjectId);
            var codeReference = GetCodeReference(targetCodelistReference, newCode);
            long entityId = _sdmxStoreCloneHelper.GetCodeEntityId(codeReference);
            if (entityId > 0)
            {
                var code = sourceCode.CreateDeepCopy<IIdentifiableEntity>();
                code.ObjectId = newCode;
                // The stored entity id replaces the source one, so the saved rule refers to the
                // target codelist's code.
                code.EntityId = entityId.ToString(CultureInfo.InvariantCulture);
                return code;
            }

            return null;
        }

        /// <summary>
        /// Codes missing from the dictionary pass through unchanged, so a partial codelist map
        /// translates only its listed codes. The other codes still have to exist in the target
        /// codelist.
        /// </summary>
        private string GetCodeWithCodelistMap(Dictionary<string, string> codeDictionary, string sourceCode)
        {
            if (sourceCode == null)
            {
                throw new ArgumentNullException(nameof(sourceCode));
            }

            string newCode;
            if (codeDictionary.TryGetValue(sourceCode, out newCode))
            {
                return newCode;
            }

            return sourceCode;
        }
    }
}
