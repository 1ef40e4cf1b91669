using System.Configuration;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Manager.Persist;
using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Org.Sdmxsource.Sdmx.Util.Objects.Container;
using EntityQuery = Ralralor.Sri.Mapping.Api.Model.EntityQuery;
using Criteria = Ralralor.Sri.Mapping.Api.Model.Criteria<string>;
using Constant = Ralralor.Sri.Mapping.Api.Constant;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Creates a <see cref="ICodelistObject"/> from <see cref="IDataSetDataRetrievalManager.GetLocalCodesWithDescription"/>
    /// </summary>
    /// <seealso cref="ICodelistFromColumnValuesEngine" />
    public class CodelistFromColumnValuesEngine : ICodelistFromColumnValuesEngine
    {
        /// <summary>
        /// The data set data retrieval manager
        /// </summary>
        private readonly IDataSetDataRetrievalManager _dataSetDataRetrievalManager;

        /// <summary>
        /// The retriever manager
        /// </summary>
        private readonly IEntityRetrieverManager _retrieverManager;

        /// <summary>
        /// The configuration store manager
        /// </summary>
        private readonly IConfigurationStoreManager configurationStoreManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodelistFromColumnValuesEngine" /> class.
        /// </summary>
        /// <param name="dataSetDataRetrievalManager">The data set data retrieval manager.</param>
        /// <param name="retrieverManager">The retriever manager.</param>
        /// <param name="configurationStoreManager">The configuration store manager</param>
        public CodelistFromColumnValuesEngine(IDataSetDataRetrievalManager dataSetDataRetrievalManager, IEntityRetrieverManager retrieverManager, IConfigurationStoreManager configurationStoreManager)
        {
            _dataSetDataRetrievalManager = dataSetDataRetrievalManager;
            _retrieverManager = retrieverManager;
            this.configurationStoreManager = configurationStoreManager;
        }

        /// <summary>
        /// Creates <see cref="ICodelistObject"/> from the distinct values of the column provided updates the mappingstore database
        /// specified in the SID and return the primary key of the new codelist.
        /// </summary>
        /// <param name="sid">The SID.</param>
        /// <param name="datasetId">The dataset identifier.</param>
        /// <param name="column">The column.</param>
        /// <param name="codelist">The codelist.</param>
        /// <returns>The primary key of the new codelist.</returns>
        public long Create(string sid, string datasetId, string column, ICodelistMutableObject codelist)
        {
            var datasetEntity = _retrieverManager.GetRetrieverEngine<DatasetEntity>(sid).GetEntities(
                new EntityQuery() { EntityId = new Criteria(OperatorType.Exact, datasetId) },
                Detail.IdOnly).FirstOrDefault();
            var datasetColumnEntity = _retrieverManager.GetRetrieverEngine<DataSetColumnEntity>(datasetEntity.StoreId)
                .GetEntities(new EntityQuery() { ParentId = new Criteria(OperatorType.Exact, datasetEntity.EntityId) }, Detail.IdOnly).ToArray()
                .FirstOrDefault(entity => entity.Name == column);

            var localCodes = _dataSetDataRetrievalManager.GetLocalCodesWithDescription(
                datasetColumnEntity,
                0,
                0);
            var connectionStringSettings = ConfigurationManager.ConnectionStrings[sid];
            var databaseManager = new DatabaseManager(configurationStoreManager);
            var mappingStoreSettings = databaseManager.GetConnectionStringSettings(new DatabaseIdentificationOptions() { StoreId = sid });
            var artefactsStatuses = new System.Collections.Generic.List<ArtefactImportStatus>();
            IStructurePersistenceManager structurePersistenceManager = new MappingStoreManager(mappingStoreSettings, artefactsStatuses);
            ISdmxObjects artefacts = new SdmxObjectsImpl();
            foreach (var localCode in localCodes)
            {
                codelist.CreateItem(localCode.ObjectId, !string.IsNullOrWhiteSpace(localCode.Description) ? localCode.Description : localCode.ObjectId);
            }
            
            artefacts.AddIdentifiable(codelist.ImmutableInstance);
            structurePersistenceManager.SaveStructures(artefacts);
            return artefactsStatuses.First().PrimaryKeyValue;
        }
    }
}
