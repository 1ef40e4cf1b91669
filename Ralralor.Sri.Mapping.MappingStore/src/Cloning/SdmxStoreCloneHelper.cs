using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralralor.Sdmxsource.Extension.Builder;
using Ralralor.Sdmxsource.Extension.Extension;
using Ralralor.Sri.MappingStore.Store.Engine;
using Ralralor.Sri.MappingStore.Store.Model;
using Ralralor.Sri.MappingStoreRetrieval.Helper;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Manager.Parse;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Org.Sdmxsource.Sdmx.StructureRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    /// <summary>
    /// A helper class for Mapping Store to handle SDMX Structures
    /// </summary>
    public class SdmxStoreCloneHelper 
    {
        /// <summary>
        /// Class that is able to read structure set XML files
        /// </summary>
        private readonly IStructureParsingManager _structureParsingManager;

        /// <summary>
        /// SDMX Object retrieval interface tobe able to retrieve SDMX Objects from SDMX MappingStore
        /// </summary>
        private readonly ISdmxObjectRetrievalManager _objectRetrievalManager;

        /// <summary>
        /// The Mapping Store Cache database helper
        /// </summary>
        private readonly StructureCache _cache;

        /// <summary>
        /// The database.
        /// </summary>
        private readonly Database _database;

        /// <summary>
        /// A builder class that will create multi-structure maps
        /// </summary>
        private readonly StructureMapPathBuilder _structureMapPathBuilder = new StructureMapPathBuilder();

        /// <summary>
        /// Structure Set builder
        /// </summary>
        private readonly StructureSetBuilder _structureSetBuilder = new StructureSetBuilder();

        /// <summary>
        /// The merge structure set builder
        /// </summary>
        private readonly StructureSetMergeBuilder _mergeBuilder = new StructureSetMergeBuilder();

        /// <summary>
        /// Initializes a new instance of the <see cref="SdmxStoreCloneHelper"/> class.
        /// </summary>
        /// <param name="database">
        /// The database.
        /// </param>
        public SdmxStoreCloneHelper(Database database)
        {
            this._structureParsingManager = new StructureParsingManager();
            this._cache = new StructureCache();
            this._database = database;
            ISdmxMutableObjectRetrievalManager mutableRetrievalManager = new MappingStoreRetrievalManager(new RetrievalEngineContainer(this._database));
            this._objectRetrievalManager = new MutableWrapperSdmxObjectRetrievalManager(mutableRetrievalManager, null);
        }

        /// <summary>
        /// Gets the <see cref="IDataflowObject"/> the specified dataflow
        /// </summary>
        /// <param name="dataflowUrn">The dataflow URN</param>
        /// <returns>the <see cref="IDataflowObject"/> </returns>
        public IDataflowObject GetDataflow(Uri dataflowUrn)
        {
            IStructureReference dataflowReference = new StructureReferenceImpl(dataflowUrn);
            return this.GetDataflow(dataflowReference);
        }

        /// <summary>
        /// Gets the <see cref="IDataflowObject"/> the specified dataflow
        /// </summary>
        /// <param name="dataflowReference">The dataflow reference</param>
        /// <returns>the <see cref="IDataflowObject"/> </returns>
        public IDataflowObject GetDataflow(IMaintainableRefObject dataflowReference)
        {
            return this._objectRetrievalManager.GetMaintainableObject<IDataflowObject>(dataflowReference);
        }

        /// <summary>
        /// Return the <see cref="IDataStructureObject"/> of the given <paramref name="dataflow"/>
        /// </summary>
        /// <param name="dataflow">the dataflow to which to get the <see cref="IDataStructureObject"/> from</param>
        /// <returns>The <see cref="IDataStructureObject"/> or throws an exception</returns>
        public IDataStructureObject GetDsd(IDataflowObject dataflow)
        {
            return _objectRetrievalManager.GetMaintainableObject<IDataStructureObject>(dataflow.DataStructureRef);
        }

        /// <summary>
        /// Gets the merged structure set.
        /// </summary>
        /// <param name="structureSetFiles">The structure set files to merge.</param>
        /// <param name="sourceDataflow">The source dataflow.</param>
        /// <param name="targetDataflow">The target dataflow.</param>
        /// <returns>A merged <see cref="IStructureSetObject" />.</returns>
        /// <exception cref="System.ArgumentException">No structure sets found in provided stream;structureSetFiles</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="sourceDataflow" /> or <paramref name="targetDataflow" /> is null
        /// </exception>
        public IStructureSetObject GetMergedStructureSet(
            IEnumerable<FileInfo> structureSetFiles,
            IDataflowObject sourceDataflow,
            IDataflowObject targetDataflow)
        {
            if (sourceDataflow == null)
            {
                throw new ArgumentNullException("sourceDataflow");
            }

            if (targetDataflow == null)
            {
                throw new ArgumentNullException("targetDataflow");
            }

            var structureSets =
                structureSetFiles.Select(info => info.GetSdmxObjects(_structureParsingManager))
                    .SelectMany(objects => objects.StructureSets)
                    .ToArray();
            if (structureSets.Length == 0)
            {
                throw new ArgumentException("No structure sets found in provided stream", "structureSetFiles");
            }

            var setHolders = _structureMapPathBuilder.BuildStructureMapPathCrossSet(
                structureSets,
                sourceDataflow,
                targetDataflow);
            return _mergeBuilder.Build(setHolders, this._objectRetrievalManager);
        }

        /// <summary>
        /// Generate a dictionary of components. The key is code id and the value is component map entity id
        /// </summary>
        /// <param name="structureMap">
        /// The structure map.
        /// </param>
        /// <returns>
        /// A dictionary of components. The key is code id and the value is component map entity id
        /// </returns>
        public IDictionary<string, long> GetTargetComponents(IStructureMapObject structureMap)
        {
            IDictionary<string, long> componentIDDictionary;
            using (DbTransactionState sqlState = DbTransactionState.Create(this._database))
            {
                componentIDDictionary = StructureCache.GetComponentMapIds(sqlState, structureMap.TargetRef);
            }

            return componentIDDictionary;
        }

        /// <summary>
        /// Gets the Codelist Entity ID (DSD table) of the specified <paramref name="targetCodeReference"/>
        /// </summary>
        /// <param name="targetCodeReference">
        /// The target Code reference; it should not contain a code
        /// </param>
        /// <returns>
        /// the ID of the Codelist or -1 if not found
        /// </returns>
        public long GetCodeEntityId(IStructureReference targetCodeReference)
        {
            ItemSchemeFinalStatus structure;
            ItemStatus itemStatus;
            using (DbTransactionState sqlState = DbTransactionState.Create(this._database))
            {
                structure = this._cache.GetStructure(sqlState, targetCodeReference);
            }

            if (structure.ItemIdMap.TryGetValue(targetCodeReference.ChildReference.Id, out itemStatus))
            {
                return itemStatus.SysID;
            }

            return -1;
        }

        /// <summary>
        /// Try get dataflow
        /// </summary>
        /// <param name="providedDataflow">
        /// The provided dataflow.
        /// </param>
        /// <param name="structureOrUsageReference">
        /// The structure or usage reference.
        /// </param>
        /// <returns>
        /// the <see cref="IDataflowObject"/>.
        /// </returns>
        /// <exception cref="SdmxNoResultsException">
        /// if the dataflow is not found
        /// </exception>
        public IDataflowObject GetDataflow(IDataflowObject providedDataflow, ICrossReference structureOrUsageReference)
        {
            IDataflowObject dataflow = null;
            if (providedDataflow.IsStructureOrUsageMatch(structureOrUsageReference))
            {
                dataflow = providedDataflow;
            }
            else if (structureOrUsageReference.TargetReference.EnumType == SdmxStructureEnumType.Dataflow)
            {
                dataflow = this.GetDataflow(structureOrUsageReference);
            }

            if (dataflow == null)
            {
                throw new SdmxNoResultsException(
                    string.Format(
                        "Dataflow with URN '{0}' not found",
                        structureOrUsageReference.TargetUrn));
            }

            return dataflow;
        }

        /// <summary>
        /// Build an on the fly structure set between the provided structure references
        /// </summary>
        /// <param name="sourceDataflowRef">
        /// The source dataflow reference.
        /// </param>
        /// <param name="targetDataflowRef">
        /// The target dataflow reference.
        /// </param>
        /// <returns>
        /// the newly built <see cref="IStructureSetObject"/>
        /// </returns>
        public IStructureSetObject BuildStructureSetOnTheFly(IStructureReference sourceDataflowRef, IStructureReference targetDataflowRef)
        {
            return this._structureSetBuilder.Build(sourceDataflowRef, targetDataflowRef, _objectRetrievalManager);
        }
    }
}
