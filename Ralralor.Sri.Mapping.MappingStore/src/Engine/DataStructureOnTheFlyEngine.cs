/*
 * Creates, reads back and removes data structures built from template mappings. Add first saves a
 * concept scheme, a DSD and a final dataflow that share the DSD reference's agency, id and
 * version. It then saves a mapping set under that dataflow's URN and, for each mapping, a
 * component mapping, a transcoding and transcoding rules. GetByAnnotation finds the DSD by
 * identity plus a Creator annotation and walks mapping set, component mappings, transcoding and
 * rules to rebuild the template mappings. Delete uses the same lookup, removes the mapping set,
 * and then deletes the DSD, the dataflow and a concept scheme whose identity it rebuilds from the
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Engine.Cloning;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStore.Store.Engine;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Ralralor.Sri.MappingStoreRetrieval.Constants;
using Ralralor.Sri.MappingStoreRetrieval.Engine;
using Ralralor.Sri.MappingStoreRetrieval.Helper;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Model;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
using Org.Sdmxsource.Sdmx.Api.Model.Mutable.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;
using Org.Sdmxsource.Sdmx.Api.Util;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex;
using Org.Sdmxsource.Sdmx.StructureRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Util.Objects.Container;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
using Org.Sdmxsource.Util.Extensions;
using ComponentMapping = Ralralor.Sri.Mapping.Api.Model.ComponentMappingEntity;
using DatabaseManager = Ralralor.Sri.Mapping.MappingStore.Manager.DatabaseManager;
using Dataset = Ralralor.Sri.Mapping.Api.Model.DatasetEntity;
using TranscodingRule = Ralralor.Sri.Mapping.Api.Model.TranscodingRuleEntity;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
   /// <summary>
   /// Stores one DSD, dataflow and mapping set per template, keyed on the DSD reference, and reads
   /// them back through the same keys.
   /// </summary>
   public class DataStructureOnTheFlyEngine : IDataStructureOnTheFlyEngine
    {
        private readonly DatabaseManager _databaseManager;
        /// <summary>
        /// Lists the columns of a dataset by dataset id, so that each template mapping's column
        /// name can be matched to a stored column.
        /// </summary>
        private readonly DefaultsEntityRetrieverEngine<DataSetColumnEntity> _datasetSetColumnRetriver;
        private readonly MappingSetPersistenceEngine _mappingSetPersistenceEngine;
        private readonly ComponentMappingPersistenceEngine _componentMappingPersistenceEngine;
        private readonly TranscodingPersistenceEngine _transcodingPersistenceEngine;
        private readonly TranscodingRuleEntityPersistenceEngine _transcodingRuleEntityPersistenceEngine;
        private readonly DefaultsEntityRetrieverEngine<Dataset> _datasetRetriver;
        private readonly MappingSetEntityRetriever _mappingSetEntityRetriever;
        private readonly ComponentMappingRetrieverEngine _componentMappingRetriever;
        private readonly TranscodingRetrieverEngine _transcodingRetrieverEngine;
        private readonly TranscodingRuleRetrieverEngine _transcodingRuleRetrieverEngine;
        private readonly MaintainableRefRetrieverEngine _maintainableRefRetrieverEngine;
        /// <summary>
        /// Supplies the mapping set name from a pattern built from the DSD identity.
        /// </summary>
        private readonly EntityCloneHelper _entityCloneHelper;

        public DataStructureOnTheFlyEngine(DatabaseManager databaseManager, DefaultsEntityRetrieverEngine<DataSetColumnEntity> datasetSetColumnRetriver, MappingSetPersistenceEngine mappingSetPersistenceEngine, ComponentMappingPersistenceEngine componentMappingPersistenceEngine, TranscodingPersistenceEngine transcodingPersistenceEngine, TranscodingRuleEntityPersistenceEngine transcodingRuleEntityPersistenceEngine, DefaultsEntityRetrieverEngine<Dataset> datasetRetriver, MappingSetEntityRetriever mappingSetEntityRetriever, ComponentMappingRetrieverEngine componentMappingRetriever, TranscodingRetrieverEngine transcodingRetrieverEngine, TranscodingRuleRetrieverEngine transcodingRuleRetrieverEngine, MaintainableRefRetrieverEngine maintainableRefRetrieverEngine, EntityCloneHelper entityCloneHelper)
        {
            _databaseManager = databaseManager;
            _datasetSetColumnRetriver = datasetSetColumnRetriver;
            _mappingSetPersistenceEngine = mappingSetPersistenceEngine;
            _componentMappingPersistenceEngine = componentMappingPersistenceEngine;
            _transcodingPersistenceEngine = transcodingPersistenceEngine;
            _transcodingRuleEntityPersistenceEngine = transcodingRuleEntityPersistenceEngine;
            this._datasetRetriver = datasetRetriver;
            _mappingSetEntityRetriever = mappingSetEntityRetriever;
            _componentMappingRetriever = componentMappingRetriever;
            _transcodingRetrieverEngine = transcodingRetrieverEngine;
            _transcodingRuleRetrieverEngine = transcodingRuleRetrieverEngine;
            _maintainableRefRetrieverEngine = maintainableRefRetrieverEngine;
            _entityCloneHelper = entityCloneHelper;
        }

        /// <inheritdoc/>
        public void Add(string sid, DSDOnTheFlyEntity dSDOnTheFlyEntity)
        {
            // The structures must be saved first, because the mapping set's ParentId is the
            // dataflow URN this call returns.
            string dataflowUrn = CreateAndSaveDSD(sid, dSDOnTheFlyEntity.DsdId, dSDOnTheFlyEntity.Mappings, dSDOnTheFlyEntity.DsdNames, dSDOnTheFlyEntity.Dataset);
            CreateAndSaveMappingSetAndChildEntities(sid, dSDOnTheFlyEntity.Mappings, dSDOnTheFlyEntity.Dataset, dataflowUrn, dSDOnTheFlyEntity.DsdId);
        }

        /// <inheritdoc/>
        public void Delete(string sid, StructureReferenceImpl dsd)
        {
            // Bound to the store selected by sid; the status list passed in is not read again
            // here.
            var storageManager = new MappingStoreManager(_databaseManager.GetConnectionStringSettings(new DatabaseIdentificationOptions { StoreId = sid }), new List<ArtefactImportStatus>());
            IDataStructureMutableObject retrievedDSDMutable = GetDSDByAnnotation(sid, dsd);
            // A DSD without the Creator annotation, or with another identity, is not found, so
            // Delete quietly does nothing.
            if (retrievedDSDMutable == null)
            {
                return;
            }

            // delete the mapping set
            MappingSetEntity mappingSetEntity = this._mappingSetEntityRetriever.GetEntities(new EntityQuery
                {
                    ParentId = new Criteria<string>(OperatorType.Exact, new DataflowMutableCore(retrievedDSDMutable.ImmutableInstance).Urn.ToString()),
                }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full).FirstOrDefault();
            // The lookup matches on the URN of a dataflow rebuilt from the DSD, which takes the
            // DSD's agency, id and version as Add did, so it finds the set Add stored; only the
            // first match is deleted.
            if (mappingSetEntity != null)
            {
                _mappingSetPersistenceEngine.Delete(mappingSetEntity.EntityId, EntityType.MappingSetEntity);
            }

            // Container used to remove the DSD and Dataflow
            ISdmxObjects retrievedDSForDelete = new SdmxObjectsImpl();

            // Add temporary ConceptScheme for removal
            ConceptSchemeMutableCore conceptScheme = new ConceptSchemeMutableCore();
            // The concept scheme needs only the identity that BuildConceptScheme gave it, which is
            // the DSD reference's, so it can be rebuilt here without reading it; a name is added
            // so the immutable instance can be built.
            conceptScheme.Id = dsd.MaintainableId;
            conceptScheme.Version = dsd.Version;
            conceptScheme.AgencyId = dsd.AgencyId;
            conceptScheme.FinalStructure = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.True);
            conceptScheme.AddName("en", "en");
            IDataStructureObject retrievedDSD = retrievedDSDMutable.ImmutableInstance;
            // Built the same way as in CreateAndSaveDSD, so its identity matches the stored
            // dataflow.
            IDataflowObject retrievedDataflow = new DataflowMutableCore(retrievedDSD) { FinalStructure = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.True) }.ImmutableInstance;
            retrievedDSForDelete.AddIdentifiable(retrievedDSD);
            retrievedDSForDelete.AddIdentifiable(retrievedDataflow);
            retrievedDSForDelete.AddIdentifiable(conceptScheme.ImmutableInstance);

            // Delete retrieved DSD -> Dataflow -> ConceptScheme from db to prevent duplicates
            storageManager.DeleteStructures(retrievedDSForDelete);
        }

        /// <inheritdoc/>
        public DSDOnTheFlyEntity GetByAnnotation(string sid, StructureReferenceImpl dsd)
        {
            // Returns null when no DSD with this identity and a Creator annotation exists.
            IDataStructureMutableObject dataStructureMutableObject = this.GetDSDByAnnotation(sid, dsd);
            if (dataStructureMutableObject == null)
            {
                return null;
            }
            // The dataset name comes back from the first annotation with a non-blank title, which
            // is where BuildDataStructure put it; First throws if no such annotation exists; the
            // dataset's EntityId is not restored.
            var datasetEntity = new SimpleNameableEntity(EntityType.DatasetEntity)
            {
                Name = dataStructureMutableObject.Annotations.First(x => !string.IsNullOrWhiteSpace(x.Title)).Title,
            };
            var dsdOnTheFlyEntity = new DSDOnTheFlyEntity
            {
                DsdId = new StructureReferenceImpl(dataStructureMutableObject.ImmutableInstance),
                Dataset = datasetEntity,
                DsdNames = dataStructureMutableObject.Names.ToDictionary(x => x.Locale, x => x.Value),
                Mappings = new List<TemplateMapping>()
            };
            IDataStructureObject immutableDsd = dataStructureMutableObject.ImmutableInstance;
            MappingSetEntity mappingSetEntity = this._mappingSetEntityRetriever.GetEntities(new EntityQuery
            {
                ParentId = new Criteria<string>(OperatorType.Exact, new DataflowMutableCore(dataStructureMutableObject.ImmutableInstance).Urn.ToString()),
            }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full).FirstOrDefault();
            // Without a mapping set, the result still carries the DSD id, names and dataset name,
            // with an empty Mappings list.
            if (mappingSetEntity == null)
            {
                return dsdOnTheFlyEntity;
            }

            foreach (ComponentMapping currentMappingEntity in 
                _componentMappingRetriever.GetEntities(new EntityQuery()
                {
                    ParentId = new Criteria<string> (OperatorType.Exact, mappingSetEntity.EntityId.ToString())
                }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full))
            {
                // The DSD component supplies the component type and, when coded, the
                // representation reference that the stored mapping does not carry.
                IComponent component = immutableDsd.GetComponent(currentMappingEntity.Component.ObjectId);
                var templateMapping = new TemplateMapping();
                // Only the first column is read, which matches Add, where each component mapping
                // is saved with exactly one column.
                templateMapping.ColumnName = (currentMappingEntity.GetColumns())?.FirstOrDefault()?.Name;
                templateMapping.ColumnDescription = (currentMappingEntity.GetColumns())?.FirstOrDefault()?.Description;
                templateMapping.ComponentId = currentMappingEntity.Component.ObjectId;
                templateMapping.ComponentType = component.StructureType.StructureType;
                // Left null for uncoded components; on this path it holds the component's
                // representation reference.
                templateMapping.ItemSchemeId = (component.HasCodedRepresentation() ? component.Representation.Representation : null);
                // First throws when a component mapping has no transcoding; Add always saves one
                // per mapping.
                TranscodingEntity transcodingEntity = this._transcodingRetrieverEngine.GetEntities(new EntityQuery
                    {
                        ParentId = new Criteria<string>(OperatorType.Exact, currentMappingEntity.EntityId.ToString())
                    }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full)
                    .First();
                templateMapping.TimeTranscoding = transcodingEntity.TimeTranscoding;
                var transcodingRules = this._transcodingRuleRetrieverEngine.GetEntities(new EntityQuery
                {
                    ParentId = new Criteria<string>(OperatorType.Exact, transcodingEntity.EntityId.ToString()),
                }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full);
                if (transcodingRules.Any())
                {
                    // This inverts what Add writes: the key is the first local code and the value
                    // is the DSD code, or the uncoded value when no DSD code exists. For example,
                    // a rule with local code "L1" and DSD code "C1" gives Transcodings["L1"] =
                    // "C1". Two rules with the same local code make ToDictionary throw.
                    templateMapping.Transcodings = transcodingRules.ToDictionary(x => x.LocalCodes.First().ObjectId, x => x.DsdCodeEntity != null ? x.DsdCodeEntity.ObjectId : x.UncodedValue);
                }

                // With no rules, Transcodings stays at its default and is not set to an empty
                // dictionary.
                dsdOnTheFlyEntity.Mappings.Add(templateMapping);
            }

            return dsdOnTheFlyEntity;
        }

        /// <summary>
        /// Searches the store for a DSD with exactly this agency, id and version (latest-version
        /// flag false) that has an annotation matching the Creator value, and returns the first hit
        /// or null.
        /// </summary>
        private IDataStructureMutableObject GetDSDByAnnotation(string sid, StructureReferenceImpl dsd)
        {
            // Test if DSD was already added
            IDataStructureMutableObject retrievedDSD = new AuthAdvancedStructureRetriever(this._databaseManager.GetDatabase(sid))
            .GetMutableDataStructureObjects(
                    new ComplexStructureReferenceCore(
                        new ComplexTextReferenceCore(null, TextSearch.GetFromEnum(TextSearchEnumType.Equal), dsd.AgencyId),
                        new ComplexTextReferenceCore(null, TextSearch.GetFromEnum(TextSearchEnumType.Equal), dsd.MaintainableId),
                        new ComplexVersionReferenceCore(TertiaryBool.ParseBoolean(false), dsd.Version, null, null), SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Dsd),
                        new ComplexAnnotationReferenceCore(new ComplexTextReferenceCore(null, TextSearch.GetFromEnum(TextSearchEnumType.Equal), DSDAnnotationEnum.Creator.ToString()), null, null),
                        null, null, null),
                    ComplexStructureQueryDetail.GetFromEnum(ComplexStructureQueryDetailEnumType.Full)).ToList().FirstOrDefault();
            return retrievedDSD;
        }

        /// <summary>
        /// Wraps a store retrieval manager over the given database in a mutable retrieval wrapper.
        /// </summary>
        private static ISdmxObjectRetrievalManager GetRetrievalManager(Ralralor.Sri.MappingStoreRetrieval.Manager.Database database)
        {
            return new MutableWrapperSdmxObjectRetrievalManager(new MappingStoreRetrievalManager(new RetrievalEngineContainer(database)), null);
        }

        /// <summary>
        /// For each mapping, it finds the dataset column, saves a component mapping, then a
        /// transcoding under it, then one rule per transcoding pair. Each save uses the id returned
        /// by the previous one as the next entity's ParentId.
        /// </summary>
        private void CreateAndSaveMappingSetAndChildEntities(string sid, List<TemplateMapping> mappings, SimpleNameableEntity dataset, string dataflowUrn, StructureReferenceImpl dsd)
        {   
            var mappingSetEntity = new MappingSetEntity()
            {
                DataSetId = dataset.EntityId,
                ParentId = dataflowUrn,
                StoreId = sid,
                Name = dataset.Name
            };
            // For agency "AG", id "D1" and version "1.0" the pattern is "AG_D1_1.0_{0}". The clone
            // helper's result replaces the dataset name given just above.
            mappingSetEntity.Name = _entityCloneHelper.GetCloneName(mappingSetEntity, dsd.AgencyId + "_" + dsd.MaintainableId + "_" + dsd.Version + "_{0}");
            // The returned id, not an EntityId on the object, becomes the parent of every
            // component mapping below.
            long mappingSetId = _mappingSetPersistenceEngine.Add(mappingSetEntity);
            IEnumerable<DataSetColumnEntity> datasetColumns = _datasetSetColumnRetriver.GetEntities(new EntityQuery() { ParentId = new Criteria<string>(OperatorType.Exact, dataset.EntityId) }, Ralralor.Sri.Mapping.Api.Constant.Detail.Full);
            foreach (var mapping in mappings)
            {
                // The match is exact, case-sensitive string equality; a mapping whose ColumnName
                // has no column in the dataset makes First throw after earlier mappings were
                // already saved.
                var datasetColumn = datasetColumns.First(item => item.Name == mapping.ColumnName);
                var componentMapping = new ComponentMapping
                {
                    Component = new Api.Model.Component { ObjectId = mapping.ComponentId },
                    Type = MappingTypeExtension.AsMappingStoreType(ComponentMappingType.Standard)
                };
                // Exactly one column per component mapping, which GetByAnnotation relies on when
                // it reads the first column.
                componentMapping.SetColumns(new List<DataSetColumnEntity> { datasetColumn });
                componentMapping.ParentId = mappingSetId.ToString();
                var componentMappingId = _componentMappingPersistenceEngine.Add(componentMapping);
                var transcoding = new TranscodingEntity()
                {
                    ParentId = componentMapping.EntityId
                };
                
                // The time transcoding objects from the template are reused, and their column
                // references are pointed at the matched dataset column before saving.
                if (mapping.TimeTranscoding != null)
                {
                    transcoding.TimeTranscoding = mapping.TimeTranscoding;
                    foreach (TimeTranscodingEntity timeTranscoding in transcoding.TimeTranscoding)
                    {
                        // A date-time transcoding reads the whole date from one column; otherwise
                        // the year and the period are both read from the same column.
                        if (timeTranscoding.IsDateTime)
                        {
                            timeTranscoding.DateColumn = datasetColumn;
                        }
                        else
                        {
                            // The null-conditional assignments skip the Year or Period part when
                            // the template does not include it.
                            timeTranscoding.Year?.Column = datasetColumn;
                            timeTranscoding.Period?.Column = datasetColumn;
                        }

                        PeriodObject codeList;
                        // Period rules are set only when the transcoding's frequency has a period
                        // code list. Pairs whose DSD code is not in that list are dropped. For
                        // example, with a list holding "A" but not "B", {"x"→"A", "y"→"B"} yields
                        // one rule for "x". The same pairs are still saved as ordinary rules
                        // below.
                        if (mapping.Transcodings != null && PeriodCodelist.PeriodCodelistIdMap.TryGetValue(timeTranscoding.Frequency, out codeList)) 
                        {
                            timeTranscoding.Period?.Rules = mapping.Transcodings.Select(x => CreateRuleFrom(x, datasetColumn)).Where(x => codeList.Codes.Contains(x.DsdCodeEntity.ObjectId)).ToList();
                        }
                    }
                }

                // The id returned by the component mapping save replaces the ParentId set when the
                // transcoding was created.
                transcoding.ParentId = componentMappingId.ToString();
                var transcodingId = _transcodingPersistenceEngine.Add(transcoding);
                // Each pair becomes one rule whose local code belongs to the matched column. A
                // coded mapping (ItemSchemeId set) stores the value as a DSD code; otherwise it is
                // stored as an uncoded value, the split that GetByAnnotation reads back.
                if (mapping.Transcodings != null)
                {
                    foreach (var valuePair in mapping.Transcodings)
                    {
                        var transcodingRule = new TranscodingRule
                        {
                            ParentId = transcodingId.ToString()
                        };

                        if (mapping.ItemSchemeId != null)
                        {
                            transcodingRule.LocalCodes = new List<LocalCodeEntity> { new LocalCodeEntity { ObjectId = valuePair.Key, ParentId = datasetColumn.EntityId } };
                            transcodingRule.DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity)
                            {
                                ObjectId = valuePair.Value
                            };
                        }
                        else
                        {
                            transcodingRule.LocalCodes = new List<LocalCodeEntity> { new LocalCodeEntity { ObjectId = valuePair.Key, ParentId = datasetColumn.EntityId } };
                            transcodingRule.UncodedValue = valuePair.Value;
                        }

                        _transcodingRuleEntityPersistenceEngine.Add(transcodingRule);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a coded rule without a ParentId; it is used only for period rules, which are
        /// saved inside the time transcoding rather than on their own.
        /// </summary>
        private TranscodingRule CreateRuleFrom(KeyValuePair<string,string> x, DataSetColumnEntity datasetColumn)
        {
            var item = new TranscodingRule();
            item.LocalCodes = new List<LocalCodeEntity> { new LocalCodeEntity { ObjectId = x.Key, ParentId = datasetColumn.EntityId } };
            item.DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity)
            {
                ObjectId = x.Value
            };
            return item;
        }

        /// <summary>
        /// The concept scheme, the DSD and the final dataflow are saved together in one
        /// SaveStructures call. The dataflow takes the DSD's identity, and its URN is returned for
        /// use as the mapping set's parent.
        /// </summary>
        private string CreateAndSaveDSD(string sid, StructureReferenceImpl dsd, List<TemplateMapping> mappings, Dictionary<string, string> dsdNames, SimpleNameableEntity dataset)
        {
            var storageManager = new MappingStoreManager(_databaseManager.GetConnectionStringSettings(new DatabaseIdentificationOptions { StoreId = sid }), new List<ArtefactImportStatus>());
            ISdmxObjects sdmxObjects = new SdmxObjectsImpl();
            BuildConceptScheme(dsd, mappings, dsdNames);
            sdmxObjects.AddIdentifiable(BuildConceptScheme(dsd, mappings, dsdNames));
            IDataStructureObject dataStructure = BuildDataStructure(dsd, mappings, dsdNames, dataset, sid);
            sdmxObjects.AddIdentifiable(dataStructure);
            IDataflowObject dataflow = new DataflowMutableCore(dataStructure)
                {
                    FinalStructure = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.True)
            }.ImmutableInstance;
            sdmxObjects.AddIdentifiable(dataflow);
            storageManager.SaveStructures(sdmxObjects);
            return dataflow.Urn.AbsoluteUri;
        }

        /// <summary>
        /// Shares the DSD's agency, id and version so that the concept references built in
        /// BuildDataStructure resolve to it. It creates one concept per mapping, whose id is the
        /// component id and whose name is the column name.
        /// </summary>
        private IConceptSchemeObject BuildConceptScheme(StructureReferenceImpl dsd, List<TemplateMapping> mappings, Dictionary<string, string> dsdNames)
        {
            var conceptSchemeMutableObject = new ConceptSchemeMutableCore
            {
                Id = dsd.MaintainableId,
                Version = dsd.Version,
                AgencyId = dsd.AgencyId,
                FinalStructure = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.True)
            };
            foreach (KeyValuePair<string, string> keyValuePair in dsdNames)
            {
                conceptSchemeMutableObject.AddName(keyValuePair.Key, keyValuePair.Value);
            }

            foreach (TemplateMapping templateMapping in mappings)
            {
                conceptSchemeMutableObject.CreateItem(templateMapping.ComponentId, templateMapping.ColumnName);
            }
            return conceptSchemeMutableObject.ImmutableInstance;
        }

        /// <summary>
        /// Adds the names and a Creator annotation whose title is the dataset name;
        /// GetDSDByAnnotation searches on that annotation and GetByAnnotation reads the title back.
        /// It then adds one component per mapping whose type it recognises and marks the DSD final.
        /// </summary>
        private IDataStructureObject BuildDataStructure(StructureReferenceImpl dsdReference, List<TemplateMapping> mappings, Dictionary<string, string> dsdNames, SimpleNameableEntity dataset, string storeId)
        {
            IDataStructureMutableObject dataStructureMutableObject = new DataStructureMutableCore();
            dataStructureMutableObject.AgencyId = dsdReference.AgencyId;
            dataStructureMutableObject.Id = dsdReference.MaintainableId;
            dataStructureMutableObject.Version = dsdReference.Version;
            foreach (KeyValuePair<string, string> keyValuePair in dsdNames)
            {
                dataStructureMutableObject.AddName(keyValuePair.Key, keyValuePair.Value);
            }

            var annotation = new AnnotationMutableCore
            {
                Type = DSDAnnotationEnum.Creator.ToString(),
                Title = dataset.Name
            };
            dataStructureMutableObject.AddAnnotation(annotation);

            foreach (TemplateMapping mapping in mappings)
            {
                IMaintainableRefObject itemSchemeRef = null;
                if (mapping.ItemSchemeId != null)
                {
                    // ItemSchemeId is resolved through two Retrieve overloads, the inner result
                    // feeding the outer; a null result leaves the component without a codelist.
                    itemSchemeRef = _maintainableRefRetrieverEngine.Retrieve(this._maintainableRefRetrieverEngine.Retrieve(mapping.ItemSchemeId));
                }

                IStructureReference codelistRef = null;
                if (itemSchemeRef != null)
                {
                    codelistRef = CreateCodelistReference(itemSchemeRef);
                }

                SdmxStructureEnumType componentType;
                // ComponentType must parse as an SdmxStructureEnumType name (numeric strings also
                // parse). Unparsable or unhandled types add nothing to the DSD, though the mapping
                // still gets a concept and a component mapping.
                if (Enum.TryParse(mapping.ComponentType, out componentType))
                {
                    switch (componentType)
                    {
                        case SdmxStructureEnumType.DataAttribute:
                            dataStructureMutableObject.AddAttribute(CreateConceptReference(dsdReference, mapping.ComponentId), codelistRef);
                            // Continue moves to the next mapping; only MeasureDimension breaks out
                            // of the switch and reaches the AddDimension below.
                            continue;
                        case SdmxStructureEnumType.Dimension:
                            dataStructureMutableObject.AddDimension(CreateConceptReference(dsdReference, mapping.ComponentId), codelistRef);
                            continue;
                        case SdmxStructureEnumType.TimeDimension:
                            // A time dimension is added as a normal dimension and then flagged.
                            dataStructureMutableObject.AddDimension(CreateConceptReference(dsdReference, mapping.ComponentId), codelistRef).TimeDimension = true;
                            continue;
                        case SdmxStructureEnumType.PrimaryMeasure:
                            // The primary measure is added without a codelist, even when the
                            // mapping is coded.
                            dataStructureMutableObject.AddPrimaryMeasure(CreateConceptReference(dsdReference, mapping.ComponentId));
                            continue;
                        case SdmxStructureEnumType.MeasureDimension:
                            break;
                        default:
                            continue;
                    }

                    // A measure dimension is added as a plain dimension with only a concept
                    // reference, so any codelist is not attached.
                    dataStructureMutableObject.AddDimension(new DimensionMutableCore()
                    {
                        ConceptRef = new StructureReferenceImpl(dsdReference.AgencyId, dsdReference.MaintainableId, dsdReference.Version, SdmxStructureEnumType.Concept, mapping.ComponentId)
                    });
                }
            }
            // Marked final, like the concept scheme and dataflow saved with it.
            dataStructureMutableObject.FinalStructure = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.True);
            return dataStructureMutableObject.ImmutableInstance;
        }

        private static IStructureReference CreateCodelistReference(IMaintainableRefObject codelistRef)
        {
            // Only agency, id and version are carried over, typed as a codelist.
            return new StructureReferenceImpl(codelistRef.AgencyId, codelistRef.MaintainableId, codelistRef.Version, SdmxStructureEnumType.CodeList);
        }

        private static IStructureReference CreateConceptReference(StructureReferenceImpl dsdReference, string id)
        {
            // Points into the concept scheme from BuildConceptScheme: the DSD's agency, id and
            // version, with the component id as the concept id.
            return new StructureReferenceImpl(dsdReference.AgencyId, dsdReference.MaintainableId, dsdReference.Version, SdmxStructureEnumType.Concept, id);
        }
    }
}
