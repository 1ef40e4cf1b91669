using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;

using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine.Cloning;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects;
using Ralralor.Sri.MappingStoreRetrieval.Helper;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Model;
using Ralralor.Sri.MappingStore.Store;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Manager.Persist;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.MetadataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Registry;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Query;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.StructureRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Util.Objects.Container;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

using HeaderEntity = Ralralor.Sri.Mapping.Api.Model.HeaderEntity;
using UserEntity = Ralralor.Sri.Mapping.Api.Model.UserEntity;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
	/// <summary>
	/// Copy entities and SDMX documents from one database to another database utilizing store and retrieval  engines.
	/// </summary>
	public class CopyEngine : ICopyEngine
	{
		/// <summary>
		/// The source store id
		/// </summary>
		private readonly string _sourceStoreId;
		/// <summary>
		/// The entity persistence manager
		/// </summary>
		private readonly IEntityPersistenceManager _entityPersistenceManager;
		/// <summary>
		/// The entity retriever manager
		/// </summary>
		private readonly IEntityRetrieverManager _entityRetrieverManager;
		/// <summary>
		/// The database manager
		/// </summary>
		private readonly DatabaseManager _databaseManager;

		private readonly ISdmxObjectRetrievalManager _sourceSdmxRetrievalManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="CopyEngine"/> class.
		/// </summary>
		/// <param name="sourceStoreId"></param>
		/// <param name="entityPersistenceManager">The entityPersistence manager.</param>
		/// <param name="entityRetrieverManager"> The entity Retriever Manager</param>
		/// <param name="database">The database</param>
		/// <param name="databaseManager">The database manager</param>
		public CopyEngine(string sourceStoreId, IEntityPersistenceManager entityPersistenceManager, IEntityRetrieverManager entityRetrieverManager, Database database, DatabaseManager databaseManager)
		{
			this._sourceStoreId = sourceStoreId;
			this._entityPersistenceManager = entityPersistenceManager;
			this._entityRetrieverManager = entityRetrieverManager;
			this._databaseManager = databaseManager;
			this._sourceSdmxRetrievalManager = GetRetrievalManager(database);
		}

		/// <summary>
		/// Copies the specified target store.
		/// </summary>
		/// <param name="targetStoreId">The target store id.</param>
		/// <returns>
		/// The <see cref="IActionResult" />
		/// </returns>
		/// <exception cref="BadRequestException">The source and target database can not be the same</exception>
		public IActionResult Copy(string targetStoreId)
		{
			if (this._sourceStoreId != targetStoreId)
			{
				var results = CopySdmx(targetStoreId);
				var entitiesResult = CopyEntities(this._sourceStoreId, targetStoreId);
				var exceptions = entitiesResult.Item2;
				StringBuilder messageBuilder = new StringBuilder();
				messageBuilder.AppendLine(string.Join("\n", entitiesResult.Item1));
				int successful = results.Where(
					(result) => result.ImportMessage.Status == ImportMessageStatus.Success)
					.Count();
				messageBuilder.AppendLine($"Imported {successful} SDMX artifacts");
				if (exceptions.Any())
				{
					return new ActionResult("199", StatusType.Error, exceptions, new[] { messageBuilder.ToString() });
				}

				return new ActionResult(HttpStatusCode.OK.ToString(), StatusType.Success, new[] { messageBuilder.ToString() });
			}

			throw new Ralralor.Sri.Mapping.Api.Exceptions.BadRequestException("The source and target database can not be the same");
		}

		/// <summary>
		/// Copies the specified entities.
		/// </summary>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityQuery">The entity query.</param>
		/// <returns>
		/// Action Result of the process
		/// </returns>
		public IActionResult Copy(string targetStoreId, EntityType entityType, IEntityQuery entityQuery)
		{
			var result = CopyEntities(this._sourceStoreId, targetStoreId, entityType, entityQuery);
			if (result.Item2.Any())
			{
				return new ActionResult("199", StatusType.Error, result.Item2, new[] { result.Item1 });
			}

			return new ActionResult(HttpStatusCode.OK.ToString(), StatusType.Success, new[] { result.Item1 });
		}

		/// <summary>
		/// Copies the specified entities with their parents. Parent are the ddb connection settings and the datasets if the entity type is dataset
		/// </summary>
		/// <param name="entityType">The entity type.</param>
		/// <param name="entityQuery">The entity query.</param>
		/// <param name="copyParents">if set to <c>true</c> will clone the entities with their parents.</param>
		/// <returns>
		/// Action Result of the process
		/// </returns>
		public IActionResult Copy(EntityType entityType, IEntityQuery entityQuery, bool copyParents)
		{
			string targetStoreId = this._sourceStoreId;
			List<Exception> exceptions = new List<Exception>();
			string extraMessage = String.Empty;
			Tuple<string, List<Exception>> result = null;
			try
			{
				result = CopyEntities(targetStoreId, entityType, entityQuery, copyParents);
				exceptions.AddRange(result.Item2);
			}
			catch (SystemException)
			{
				throw;
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
			}

			if (exceptions.Any())
			{
				return new ActionResult("199", StatusType.Error, exceptions, new[] { result?.Item1 + extraMessage });
			}

			return new ActionResult(HttpStatusCode.OK.ToString(), StatusType.Success, new[] { result?.Item1 + extraMessage });
		}

		/// <summary>
		/// Copies the header.
		/// </summary>
		/// <param name="sourceDataflowUrn">The source dataflow urn.</param>
		/// <param name="targetDataflowUrn">The target dataflow urn.</param>
		/// <returns>
		/// Generation status report
		/// </returns>
		/// <exception cref="ResourceConflictException">Target dataflow already has a header. Remove first and then copy</exception>
		/// <exception cref="SdmxNoResultsException">Target dataflow doesn't exist</exception>
		/// <exception cref="ResourceNotFoundException">Header with the specified dataflow could not be found</exception>
		public IActionResult CopyHeader(Uri sourceDataflowUrn, Uri targetDataflowUrn)
		{
			List<Exception> exceptions = new List<Exception>();
			string responseMessage = string.Empty;
			try
			{
				string targetDataflow = targetDataflowUrn.ToString();
				string sourceDataflow = sourceDataflowUrn.ToString();
				var targetHeader =
					this._entityRetrieverManager.GetEntities<HeaderEntity>(this._sourceStoreId, EntityQueryExtension.QueryForThisParentId(targetDataflow), Detail.Full)
						.FirstOrDefault();
				if (targetHeader != null)
				{
					throw new ResourceConflictException("Target dataflow already has a header. Remove first and then copy");
				}

				var targetDataflowObj = this._sourceSdmxRetrievalManager.GetMaintainableObject<IDataflowObject>(new StructureReferenceImpl(targetDataflowUrn), true, false);
				
				if (targetDataflowObj == null)
				{
					throw new SdmxNoResultsException("Target dataflow doesn't exist");
				}

				var header =
					this._entityRetrieverManager.GetEntities<HeaderEntity>(this._sourceStoreId, EntityQueryExtension.QueryForThisParentId(sourceDataflow), Detail.Full)
						.FirstOrDefault();

				if (header == null)
				{
					throw new ResourceNotFoundException("Header with the specified dataflow could not be found");
				}

				var newHeader = header.CreateDeepCopy<HeaderEntity>();
				newHeader.StoreId = this._sourceStoreId;
				newHeader.ParentId = targetDataflow;
				this._entityPersistenceManager.Add(newHeader);
				responseMessage = CreateResultMessage(1, 1, EntityType.HeaderTemplate);
			}
			catch (SystemException)
			{
				throw;
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
			}

			if (exceptions.Any())
			{
				return new ActionResult("199", StatusType.Error, exceptions, new[] { responseMessage });
			}

			return new ActionResult(HttpStatusCode.OK.ToString(), StatusType.Success, new[] { responseMessage });
		}

		/// <summary>
		/// Copies the dataflow.
		/// </summary>
		/// <param name="targetMappingStore">The target mapping store.</param>
		/// <param name="dataflowUrn">The dataflow urn.</param>
		/// <param name="targetRetrievalManager">The target retrieval manager.</param>
		private void CopyDataflow(ConnectionStringSettings targetMappingStore, Uri dataflowUrn, ISdmxObjectRetrievalManager targetRetrievalManager)
		{
			IStructureReference dataflowReference = new StructureReferenceImpl(dataflowUrn);
			var targetDataflowObj = targetRetrievalManager.GetMaintainableObject<IDataflowObject>(dataflowReference, true, false);
			if (targetDataflowObj != null)
			{
				return;
			}

			var query = new RESTStructureQueryCore(StructureQueryDetail.GetFromEnum(StructureQueryDetailEnumType.Full),
				StructureReferenceDetail.GetFromEnum(StructureReferenceDetailEnumType.Descendants), null, dataflowReference, false); 
			var objects = this._sourceSdmxRetrievalManager.GetMaintainables(query);
			GetPersistManager(targetMappingStore, new List<ArtefactImportStatus>())
				.SaveStructures(objects);
		}

		/// <summary>
		/// Copies the specified entities.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <returns>
		/// Tuple containing the messages and errors
		/// </returns>
		private Tuple<List<string>, List<Exception>> CopyEntities(
			string sourceStoreId,
			string targetStoreId)
		{
			List<Exception> exceptions = new List<Exception>();
			List<string> messages = new List<string>();
			IEntityQuery entityQuery = EntityQuery.Empty;
			messages.Add(this.CopyUser(sourceStoreId, targetStoreId, exceptions, entityQuery));
			EntityCloneHelper entityCloneHelper = new EntityCloneHelper(this._entityRetrieverManager, this._entityPersistenceManager, sourceStoreId);
			EntityMap<IConnectionEntity> ddbConnectionMap = new EntityMap<IConnectionEntity>();
			messages.Add(CopyDdbConnection(sourceStoreId, targetStoreId, entityCloneHelper, ddbConnectionMap, exceptions, entityQuery));

			Dictionary<string, DataSetMapObject> datasetMap = new Dictionary<string, DataSetMapObject>();
			messages.Add(this.CopyDataSet(sourceStoreId, entityCloneHelper, ddbConnectionMap, datasetMap, exceptions, entityQuery));
			messages.Add(this.CopyMappingSet(sourceStoreId, entityCloneHelper, datasetMap, exceptions, entityQuery));
			messages.Add(CopyRegistry(sourceStoreId, targetStoreId, exceptions, entityCloneHelper, entityQuery));
			messages.Add(CopyNsiws(sourceStoreId, targetStoreId, exceptions, entityCloneHelper, entityQuery));
			messages.Add(CopyHeaderTemplate(sourceStoreId, targetStoreId, exceptions, entityQuery));

			return Tuple.Create(messages, exceptions);
		}

		/// <summary>
		/// Copies the mapping set.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// Textual message
		/// </returns>
		private string CopyMappingSet(
			string sourceStoreId,
			EntityCloneHelper entityCloneHelper,
			IReadOnlyDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			var mappingSets = this._entityRetrieverManager
				.GetEntities<MappingSetEntity>(sourceStoreId, query, Detail.Full).ToArray();

			return CopyMappingSet(entityCloneHelper, datasetMap, exceptions, mappingSets);
		}

		/// <summary>
		/// Copies the mapping set.
		/// </summary>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="mappingSets">The mapping sets.</param>
		/// <returns>Textual message</returns>
		private static string CopyMappingSet(
			EntityCloneHelper entityCloneHelper,
			IReadOnlyDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			MappingSetEntity[] mappingSets)
		{
			MappingSetCopy mappingSetCopy = new MappingSetCopy(entityCloneHelper);
			int mappingSetSuccesful = 0;
			foreach (var entity in mappingSets)
			{
				try
				{
					if (!string.IsNullOrWhiteSpace(entity.DataSetId) && datasetMap.TryGetValue(entity.DataSetId, out DataSetMapObject mapObject))
					{
						mappingSetCopy.CopyMappingSet(entity, mapObject);
						mappingSetSuccesful++;
					}
					else
					{

						mappingSetCopy.CopyMappingSet(entity, new DataSetMapObject());
						mappingSetSuccesful++;
					}
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(mappingSetSuccesful, mappingSets.Length, EntityType.MappingSetEntity);
		}

		/// <summary>
		/// Copies the data set.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// Textual message
		/// </returns>
		private string CopyDataSet(
			string sourceStoreId,
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			IDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			var datasets = this._entityRetrieverManager
				.GetEntities<DatasetEntity>(sourceStoreId, query, Detail.Full).ToArray();

			return CopyDataSet(entityCloneHelper, ddbConnectionMap, datasetMap, exceptions, datasets);
		}

		/// <summary>
		/// Clones the data set.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// Output messages
		/// </returns>
		private string CloneDataSet(
			string sourceStoreId,
			EntityCloneHelper entityCloneHelper,
			IDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			var datasets = this._entityRetrieverManager
				.GetEntities<DatasetEntity>(sourceStoreId, query, Detail.Full).ToArray();

			return CloneDataSet(entityCloneHelper, datasetMap, exceptions, datasets);
		}

		/// <summary>
		/// Copies the data set.
		/// </summary>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="datasets">The datasets.</param>
		/// <returns>Textual message</returns>
		private static string CopyDataSet(
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			IDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			DatasetEntity[] datasets)
		{
			DataSetCopy datasetCopy = new DataSetCopy(entityCloneHelper);

			Func<DatasetEntity, DataSetMapObject> copyFunc = (entity) => 
					datasetCopy.CopyDataset(entity, ddbConnectionMap);
			return CopyDataSet(datasetMap, exceptions, datasets, copyFunc);
		}

		/// <summary>
		/// Clones the data set.
		/// </summary>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="datasets">The datasets.</param>
		/// <returns>Output messages</returns>
		private static string CloneDataSet(
			EntityCloneHelper entityCloneHelper,
			IDictionary<string, DataSetMapObject> datasetMap,
			ICollection<Exception> exceptions,
			DatasetEntity[] datasets)
		{
			DataSetCopy datasetCopy = new DataSetCopy(entityCloneHelper);

			Func<DatasetEntity, DataSetMapObject> copyFunc = (entity) => 
				datasetCopy.CloneDataset(entity);
			return CopyDataSet(datasetMap, exceptions, datasets, copyFunc);
		}

		/// <summary>
		/// Copies the data set.
		/// </summary>
		/// <param name="datasetMap">The dataset map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="datasets">The datasets.</param>
		/// <param name="copyFunc">The copy function.</param>
		/// <returns></returns>
		private static string CopyDataSet(IDictionary<string, DataSetMapObject> datasetMap, ICollection<Exception> exceptions, DatasetEntity[] datasets, Func<DatasetEntity, DataSetMapObject> copyFunc)
		{
			int datasetCopied = 0;
			foreach (var entity in datasets)
			{
				try
				{
					var dataSetMapObject = copyFunc(entity);
					datasetMap.Add(entity.EntityId, dataSetMapObject);
					datasetCopied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(datasetCopied, datasets.Length, EntityType.DatasetEntity);
		}

		/// <summary>
		/// Copies the DDB connection.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// Textual message
		/// </returns>
		private string CopyDdbConnection(
			string sourceStoreId,
			string targetStoreId,
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			var connections = this._entityRetrieverManager
				.GetEntities<IConnectionEntity>(sourceStoreId, query
					, Detail.Full).ToArray();
			return CopyDdbConnection(
				targetStoreId,
				entityCloneHelper,
				ddbConnectionMap,
				exceptions,
				connections);
		}

		/// <summary>
		/// Copies the DDB connection.
		/// </summary>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="connections">The connections.</param>
		/// <returns>
		/// textual message
		/// </returns>
		private static string CopyDdbConnection(
			string targetStoreId,
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			ICollection<Exception> exceptions,
			IReadOnlyCollection<IConnectionEntity> connections)
		{
			DdbConnectionCopy ddbConnectionCopy = new DdbConnectionCopy(entityCloneHelper);
			Func<IConnectionEntity, IConnectionEntity> copyFunc = (entity) => 
				ddbConnectionCopy.Copy(entity, targetStoreId);
			return CopyDdbConnection(ddbConnectionMap, exceptions, connections, copyFunc);
		}

		/// <summary>
		/// Clones the DDB connection.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>Textual message</returns>
		private string CloneDdbConnection(
			string sourceStoreId,
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			var connections = this._entityRetrieverManager
				.GetEntities<IConnectionEntity>(sourceStoreId, query
					, Detail.Full).ToArray();
			return CloneDdbConnection(
				entityCloneHelper,
				ddbConnectionMap,
				exceptions,
				connections);
		}

		/// <summary>
		/// Clones the DDB connection.
		/// </summary>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="connections">The connections.</param>
		/// <returns>Output messages</returns>
		private static string CloneDdbConnection(
			EntityCloneHelper entityCloneHelper,
			EntityMap<IConnectionEntity> ddbConnectionMap,
			ICollection<Exception> exceptions,
			IReadOnlyCollection<IConnectionEntity> connections)
		{
			DdbConnectionCopy ddbConnectionCopy = new DdbConnectionCopy(entityCloneHelper);
			Func<IConnectionEntity, IConnectionEntity> copyFunc = (entity) => 
				ddbConnectionCopy.Clone(entity);
			return CopyDdbConnection(ddbConnectionMap, exceptions, connections, copyFunc);
		}

		/// <summary>
		/// Copies the DDB connection.
		/// </summary>
		/// <param name="ddbConnectionMap">The ddb connection map.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="connections">The connections.</param>
		/// <param name="copyMethod">The copy method.</param>
		/// <returns></returns>
		private static string CopyDdbConnection(EntityMap<IConnectionEntity> ddbConnectionMap,
			ICollection<Exception> exceptions, IReadOnlyCollection<IConnectionEntity> connections,
			Func<IConnectionEntity, IConnectionEntity> copyMethod)
		{
			int connectionTotal = connections.Count;
			int ddbConnectionCopied = 0;
			foreach (var entity in connections)
			{
				try
				{
					IConnectionEntity connectionNew = copyMethod(entity);
					ddbConnectionMap.Add(entity, connectionNew);
					ddbConnectionCopied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(ddbConnectionCopied, connectionTotal, EntityType.MsDbDataProvider);
		}

		/// <summary>
		/// Copies the registry.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// The text message
		/// </returns>
		private string CopyRegistry(
			string sourceStoreId,
			string targetStoreId,
			ICollection<Exception> exceptions,
			EntityCloneHelper entityCloneHelper,
			IEntityQuery query)
		{
			int copied = 0;
			var registries = this._entityRetrieverManager.GetEntities<RegistryEntity>(sourceStoreId, query, Detail.Full).ToArray();
			int registryCount = registries.Length;
			foreach (var registry in registries)
			{
				try
				{
					entityCloneHelper.CopyAndSaveUniqueName(registry, null, targetStoreId);
					copied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(copied, registryCount, EntityType.Registry);
		}

		/// <summary>
		/// Copies the Nsiws.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="entityCloneHelper">The entity clone helper.</param>
		/// <param name="query">The query.</param>
		/// <returns>
		/// The text message
		/// </returns>
		private string CopyNsiws(
			string sourceStoreId,
			string targetStoreId,
			ICollection<Exception> exceptions,
			EntityCloneHelper entityCloneHelper,
			IEntityQuery query)
		{
			int copied = 0;
			var entities = this._entityRetrieverManager.GetEntities<NsiwsEntity>(sourceStoreId, query, Detail.Full).ToArray();
			int nsiwsCount = entities.Length;
			foreach (var entity in entities)
			{
				try
				{
					entityCloneHelper.CopyAndSaveUniqueName(entity, null, targetStoreId);
					copied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(copied, nsiwsCount, EntityType.Nsiws);
		}

		/// <summary>
		/// Copies the header template.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="exceptions">The exceptions.</param>
		/// <param name="query">The query.</param>
		/// <returns>Textual message</returns>
		private string CopyHeaderTemplate(
			string sourceStoreId,
			string targetStoreId,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			int copied = 0;
			var headers = this._entityRetrieverManager.GetEntities<HeaderEntity>(sourceStoreId, query, Detail.Full).ToDictionary((entity)=> entity.ParentId);
			int resultCount = headers.Count;
			var existing = this._entityRetrieverManager.GetEntities<HeaderEntity>(targetStoreId, EntityQuery.Empty, Detail.Full);
			var persistenceEngine = this._entityPersistenceManager.GetEngine<HeaderEntity>(targetStoreId);
			foreach (var headerEntity in existing)
			{
				headers.Remove(headerEntity.ParentId);
			}

			foreach (var item in headers)
			{
				try
				{
					var newHeader = item.Value.CreateDeepCopy<HeaderEntity>();
					newHeader.StoreId = targetStoreId;
					persistenceEngine.Add(newHeader);
					copied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(copied, resultCount, EntityType.HeaderTemplate);
		}

		/// <summary>
		/// Copies the users.
		/// </summary>
		/// <param name="sourceStoreId">Source data base</param>
		/// <param name="targetStoreId">Target data base</param>
		/// <param name="exceptions">List of exceptions</param>
		/// <param name="query"></param>
		/// <returns></returns>
		private string CopyUser(
			string sourceStoreId,
			string targetStoreId,
			ICollection<Exception> exceptions,
			IEntityQuery query)
		{
			int copied = 0;
			var users = this._entityRetrieverManager.GetEntities<UserEntity>(sourceStoreId, query, Detail.Full).ToDictionary((entity) => entity.UserName);
			int resultCount = users.Count;
			var existing = this._entityRetrieverManager.GetEntities<UserEntity>(targetStoreId, EntityQuery.Empty, Detail.IdOnly);
			var persistenceEngine = this._entityPersistenceManager.GetEngine<UserEntity>(targetStoreId);
			foreach (var one in existing)
			{
				users.Remove(one.UserName);
			}

			foreach (var item in users)
			{
				try
				{
					var newEntity = item.Value.CreateDeepCopy<UserEntity>();
					newEntity.StoreId = targetStoreId;
					persistenceEngine.Add(newEntity);
					copied++;
				}
				catch (SystemException)
				{
					throw;
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
			}

			return CreateResultMessage(copied, resultCount, EntityType.User);
		}

		/// <summary>
		/// Copies the entities.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="targetStoreId">The target store id.</param>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityQuery">The entity query.</param>
		/// <returns>
		/// Exceptions and text message
		/// </returns>
		private Tuple<string, List<Exception>> CopyEntities(
			string sourceStoreId,
			string targetStoreId,
			EntityType entityType,
			IEntityQuery entityQuery)
		{
			List<Exception> exceptions = new List<Exception>();
			List<string> messages = new List<string>();
			try
			{
				EntityCloneHelper entityCloneHelper = new EntityCloneHelper(this._entityRetrieverManager, this._entityPersistenceManager, sourceStoreId);
				switch (entityType)
				{
					case EntityType.MsDbDataProvider:
						messages.Add(
							this.CopyDdbConnection(sourceStoreId, targetStoreId, entityCloneHelper, new EntityMap<IConnectionEntity>(),
								exceptions, entityQuery));
						break;
					case EntityType.MappingSetEntity:
						var mappingSet = this._entityRetrieverManager
							.GetEntities<MappingSetEntity>(sourceStoreId, entityQuery, Detail.Full).ToArray();
						var datasetEntityIdWithMappingsSets = mappingSet.ToLookup((entity) => entity.DataSetId);
						var retrievalManager = GetRetrievalManager(this._databaseManager.GetDatabase(targetStoreId));

						var dataflows = mappingSet.Select((entity) => entity.ParentId).Distinct(StringComparer.Ordinal);
						var mappingStore = this._databaseManager.GetConnectionStringSettings(new DatabaseIdentificationOptions() { StoreId = targetStoreId });
						foreach (string dataflow in dataflows)
						{
							CopyDataflow(mappingStore, new Uri(dataflow), retrievalManager);
						}

						var ddbConnectionEntityIdWithDataSets =
							this._entityRetrieverManager
								.GetEntities<DatasetEntity>(sourceStoreId, EntityQuery.Empty, Detail.Full)
								.Where((entity) => datasetEntityIdWithMappingsSets.Contains(entity.EntityId))
								.ToLookup((e) => e.ParentId);
						var connections =
							this._entityRetrieverManager
								.GetEntities<IConnectionEntity>(sourceStoreId, EntityQuery.Empty, Detail.Full)
								.Where((entity) => ddbConnectionEntityIdWithDataSets.Contains(entity.EntityId)).ToArray();
						var ddbConnectionMap = new EntityMap<IConnectionEntity>();
						messages.Add(
							CopyDdbConnection(targetStoreId, entityCloneHelper, ddbConnectionMap, exceptions, connections));
						var datasetMap = new Dictionary<string, DataSetMapObject>(StringComparer.Ordinal);
						messages.Add(CopyDataSet(
							entityCloneHelper,
							ddbConnectionMap,
							datasetMap,
							exceptions,
							ddbConnectionEntityIdWithDataSets.SelectMany((entities) => entities).ToArray()));
						messages.Add(CopyMappingSet(entityCloneHelper, datasetMap, exceptions, mappingSet));
						break;
					case EntityType.DatasetEntity:
						var ddbConnectionEntityIdWithDataSets1 =
							this._entityRetrieverManager.GetEntities<DatasetEntity>(sourceStoreId, entityQuery, Detail.Full).ToLookup((e) => e.ParentId);
						var connections1 =
							this._entityRetrieverManager.GetEntities<IConnectionEntity>(sourceStoreId, EntityQuery.Empty, Detail.Full).Where((entity) => ddbConnectionEntityIdWithDataSets1.Contains(entity.EntityId)).ToArray();
						var ddbConnectionMap1 = new EntityMap<IConnectionEntity>();
						messages.Add(
							CopyDdbConnection(targetStoreId, entityCloneHelper, ddbConnectionMap1, exceptions, connections1));
						var datasetMap1 = new Dictionary<string, DataSetMapObject>(StringComparer.Ordinal);
						messages.Add(CopyDataSet(
							entityCloneHelper,
							ddbConnectionMap1,
							datasetMap1,
							exceptions,
							ddbConnectionEntityIdWithDataSets1.SelectMany((entities) => entities).ToArray()));
						break;
					case EntityType.Registry:
						messages.Add(CopyRegistry(sourceStoreId, targetStoreId, exceptions, entityCloneHelper, entityQuery));

						break;
					case EntityType.Nsiws:
						messages.Add(CopyNsiws(sourceStoreId, targetStoreId, exceptions, entityCloneHelper, entityQuery));

						break;
					case EntityType.HeaderTemplate:
						messages.Add(this.CopyHeaderTemplate(sourceStoreId, targetStoreId, exceptions, entityQuery));
						break;
					case EntityType.User:
						messages.Add(CopyUser(sourceStoreId, targetStoreId, exceptions, entityQuery));
						break;
					case EntityType.DdbTable:
						break;
					case EntityType.Unknown:
						break;
				}
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
				return new Tuple<string, List<Exception>>(string.Join("\n", messages), exceptions);
			}

			return new Tuple<string, List<Exception>>(string.Join("\n", messages), exceptions);
		}

		/// <summary>
		/// Copies the entities.
		/// </summary>
		/// <param name="sourceStoreId">The source store id.</param>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="entityQuery">The entity query.</param>
		/// <param name="copyParents"></param>
		/// <returns>
		/// Exceptions and text message
		/// </returns>
		private Tuple<string, List<Exception>> CopyEntities(
			string sourceStoreId,
			EntityType entityType,
			IEntityQuery entityQuery, bool copyParents)
		{
			List<Exception> exceptions = new List<Exception>();
			List<string> messages = new List<string>();
			try
			{
				EntityCloneHelper entityCloneHelper = new EntityCloneHelper(this._entityRetrieverManager, this._entityPersistenceManager, sourceStoreId);
				switch (entityType)
				{
					case EntityType.MsDbDataProvider:
						messages.Add(
							this.CloneDdbConnection(sourceStoreId, entityCloneHelper, new EntityMap<IConnectionEntity>(),
								exceptions, entityQuery));
						break;
					case EntityType.MappingSetEntity:
						throw new ResourceConflictException("Mapping Set cannot be copied to the same dataflow");
					case EntityType.HeaderTemplate:
						throw new ResourceConflictException("Header Template cannot be copied to the same dataflow");
					case EntityType.DatasetEntity:
						var datasetMap1 = new Dictionary<string, DataSetMapObject>(StringComparer.Ordinal);
						if (copyParents)
						{
							var ddbConnectionEntityIdWithDataSets =
								this._entityRetrieverManager.GetEntities<DatasetEntity>(sourceStoreId, entityQuery, Detail.Full).ToLookup((e) => e.ParentId);
							var connections =
								this._entityRetrieverManager.GetEntities<IConnectionEntity>(sourceStoreId, EntityQuery.Empty, Detail.Full).Where((entity) => ddbConnectionEntityIdWithDataSets.Contains(entity.EntityId)).ToArray();
							var ddbConnectionMap = new EntityMap<IConnectionEntity>();
							messages.Add(CloneDdbConnection(entityCloneHelper, ddbConnectionMap, exceptions, connections));
							messages.Add(CopyDataSet(
								entityCloneHelper,
								ddbConnectionMap,
								datasetMap1,
								exceptions,
								ddbConnectionEntityIdWithDataSets.SelectMany((entities) => entities).ToArray()));
						}
						else
						{
							messages.Add(this.CloneDataSet(this._sourceStoreId,
									entityCloneHelper,
								datasetMap1,
									exceptions,
								entityQuery));
						}
						break;
					case EntityType.Registry:
						messages.Add(CopyRegistry(sourceStoreId, sourceStoreId, exceptions, entityCloneHelper, entityQuery));

						break;
					case EntityType.Nsiws:
						messages.Add(CopyNsiws(sourceStoreId, sourceStoreId, exceptions, entityCloneHelper, entityQuery));

						break;
					case EntityType.User:
						throw new ResourceConflictException("User cannot be copied to the same mapping assistant db");
					case EntityType.DdbTable:
						break;
					case EntityType.Unknown:
						break;
				}
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
				return new Tuple<string, List<Exception>>(string.Join("\n", messages), exceptions);
			}

			return new Tuple<string, List<Exception>>(string.Join("\n", messages), exceptions);
		}

		/// <summary>
		/// Creates the result message.
		/// </summary>
		/// <param name="succesfulEntitiesCopied">The succesful entities copied.</param>
		/// <param name="count">The count.</param>
		/// <param name="entityType">Type of the entity.</param>
		/// <returns>
		/// Result message
		/// </returns>
		private static string CreateResultMessage(int succesfulEntitiesCopied, int count, EntityType entityType)
		{
			return $"Copied {succesfulEntitiesCopied} out of {count} of type " + entityType.ToString();
		}

		/// <summary>
		/// Copies the SDMX.
		/// </summary>
		/// <param name="targetId">The target id.</param>
		/// <returns>
		/// list of messages
		/// </returns>
		private List<ArtefactImportStatus> CopySdmx(string targetId)
		{
			var mappingStore = this._databaseManager.GetConnectionStringSettings(new DatabaseIdentificationOptions() { StoreId = targetId });
			var retrieval = this._sourceSdmxRetrievalManager;
			// The result container
			var resultContainer = new List<ArtefactImportStatus>();
			var persistManager = GetPersistManager(mappingStore, resultContainer);
			var sdmx = new SdmxObjectsImpl();
			var codelists = retrieval.GetMaintainableObjects<ICodelistObject>();
			sdmx.AddIdentifiables(codelists);
			var concepts = retrieval.GetMaintainableObjects<IConceptSchemeObject>();
			sdmx.AddIdentifiables(concepts);
			var dataStructure = retrieval.GetMaintainableObjects<IDataStructureObject>();
			sdmx.AddIdentifiables(dataStructure);
			var dataflow = retrieval.GetMaintainableObjects<IDataflowObject>();
			sdmx.AddIdentifiables(dataflow);
			var categoryScheme = retrieval.GetMaintainableObjects<ICategorySchemeObject>();
			sdmx.AddIdentifiables(categoryScheme);
			var agencyScheme = retrieval.GetMaintainableObjects<IAgencyScheme>();
			sdmx.AddIdentifiables(agencyScheme);
			var dataProviderScheme = retrieval.GetMaintainableObjects<IDataProviderScheme>();
			sdmx.AddIdentifiables(dataProviderScheme);
			var dataConsumers = retrieval.GetMaintainableObjects<IDataConsumerScheme>();
			sdmx.AddIdentifiables(dataConsumers);
			var organisationUnitSchemes = retrieval.GetMaintainableObjects<IOrganisationUnitSchemeObject>();
			sdmx.AddIdentifiables(organisationUnitSchemes);
			var metadataStructures = retrieval.GetMaintainableObjects<IMetadataStructureDefinitionObject>();
			sdmx.AddIdentifiables(metadataStructures);
			var metadataflow = retrieval.GetMaintainableObjects<IMetadataFlow>();
			sdmx.AddIdentifiables(metadataflow);

			var categorisations = retrieval.GetMaintainableObjects<ICategorisationObject>();
			sdmx.AddIdentifiables(categorisations);
			var hierarchicalCodelists = retrieval.GetMaintainableObjects<IHierarchicalCodelistObject>();
			sdmx.AddIdentifiables(hierarchicalCodelists);
			var structureSet = retrieval.GetMaintainableObjects<IStructureSetObject>();
			sdmx.AddIdentifiables(structureSet);
			var constrains = retrieval.GetMaintainableObjects<IContentConstraintObject>();
			sdmx.AddIdentifiables(constrains);

			// Store every structure on the service in the database
			persistManager.SaveStructures(sdmx);
			return resultContainer;
		}

		/// <summary>
		/// Gets the persist manager.
		/// </summary>
		/// <param name="destMappingStore">The destination mapping store.</param>
		/// <param name="artefactImportStatuses">The artefact import statuses.</param>
		/// <returns>
		/// The <see cref="IStructurePersistenceManager" />.
		/// </returns>
		private static IStructurePersistenceManager GetPersistManager(ConnectionStringSettings destMappingStore, List<ArtefactImportStatus> artefactImportStatuses)
		{
			return new MappingStoreManager(destMappingStore, artefactImportStatuses);
		}

		/// <summary>
		/// Gets the retrieval manager.
		/// </summary>
		/// <param name="database">The database.</param>
		/// <returns>
		/// The retrieval manager
		/// </returns>
		private static ISdmxObjectRetrievalManager GetRetrievalManager(Database database)
		{
			var mappingStoreRetrievalManager = new MappingStoreRetrievalManager(new RetrievalEngineContainer(database));
			return new MutableWrapperSdmxObjectRetrievalManager(mappingStoreRetrievalManager);
		}
	}
}
