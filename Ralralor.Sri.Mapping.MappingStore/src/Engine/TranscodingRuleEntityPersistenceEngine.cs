using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

using Dapper;

using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure;

using log4net;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// The transcoding rule entity persistence engine.
    /// </summary>
    public class TranscodingRuleEntityPersistenceEngine : IEntityPersistenceEngine<TranscodingRuleEntity>, IEntityPersistanceStreamEngine
    {
        /// <summary>
        /// Logger for this class
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(TranscodingRuleEntityPersistenceEngine));

        /// <summary>
        /// The INSERT SQL for adding a local code of a rule.
        /// Replacements:
        /// <list type="bullet">
        /// <item>0 should contain the parameter name for the rule identifier.</item>
        /// <item>1 should contain the parameter name for the local code identifier.</item>
        /// </list>
        /// </summary>
        private const string SqlInsertRuleLocalCode = "INSERT INTO TRANSCODING_RULE_LOCAL_CODE (TR_RULE_ID, LCD_ID) VALUES ({0},{1})";

        /// <summary>
        /// The SQL to get the ID of a DSD_CODE entity.
        /// The Format Mask is used to replace the local id parameter in the IN where statement.
        /// </summary>
        private const string SqlGetCodeEntityId = @"select I.ID, I.ITEM_ID
from ITEM I
inner join DSD_CODE DC on I.ITEM_ID = DC.LCD_ID
where
EXISTS (
	SELECT C.CL_ID
	from TRANSCODING T
   inner join COM_COL_MAPPING_COMPONENT CM on T.MAP_ID = CM.MAP_ID
   inner join COMPONENT C on CM.COMP_ID = C.COMP_ID
   where T.TR_ID = {0} and C.CL_ID = DC.CL_ID
)";

        /// <summary>
        /// The SQL to get the codes of the CL_UPDATE_STATUS codelist.
        /// </summary>
        private const string updateStatusQuery = @"select I.ID, I.ITEM_ID
from ITEM I
inner join DSD_CODE DC on I.ITEM_ID = DC.LCD_ID
inner join ARTEFACT A on DC.CL_ID = A.ART_ID
where A.ID = 'CL_UPDATE_STATUS' and A.AGENCY = 'MA' and A.VERSION1 =1 and A.VERSION2=0";

        private readonly Database _mappingStoreDatabase;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingRuleEntityPersistenceEngine"/> class.
        /// </summary>
        /// <param name="mappingStoreDatabase">
        /// The mapping store database.
        /// </param>
        public TranscodingRuleEntityPersistenceEngine(Database mappingStoreDatabase)
        {
            _mappingStoreDatabase = mappingStoreDatabase;
        }

        /// <summary>
        /// The entity importer.
        /// </summary>
        private readonly EntityImporterWithIdMapping _entityImporterWithIdMapping = new EntityImporterWithIdMapping();

        /// <summary>
        /// Updates the specified entity identifier.
        /// </summary>
        /// <param name="patchRequest">
        /// The patch request.
        /// </param>
        /// <param name="entityType">
        /// Type of the entity.
        /// </param>
        /// <param name="entityId">
        /// The entity identifier.
        /// </param>
        /// <exception cref="System.ArgumentException">entity EntityId format not supported;entityId</exception>
        /// <exception cref="ArgumentException">entity EntityId format not supported;entityId</exception>
        public void Update(PatchRequest patchRequest, EntityType entityType, string entityId)
        {
            long entityIdValue;
            if (!long.TryParse(entityId, NumberStyles.Integer, CultureInfo.InvariantCulture, out entityIdValue))
            {
                throw new ArgumentException("entity EntityId format not supported", nameof(entityId));
            }

            using (var connection = this._mappingStoreDatabase.CreateConnection())
            {
                connection.Open();
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (PatchDocument document in patchRequest)
                    {
                        var pathSplit = document.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        if (document.Path.StartsWith("/local_code", StringComparison.OrdinalIgnoreCase) && pathSplit.Length == 3)
                        {
                            ReplaceLocalCodeId(document, pathSplit, entityIdValue, connection, transaction);
                        }
                        else if (document.Path.StartsWith("/code", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ReplaceCode(document, pathSplit, entityIdValue, connection, transaction);
                        }
                        else if (document.Path.StartsWith("/uncodedValue", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ReplaceUncodedValue(document, entityIdValue, connection, transaction);
                        }
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Adds the specified entity.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <returns>
        /// The primary key of the created entity
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If entity is null</exception>
        /// <exception cref="ArgumentNullException">entity;If the entity is null</exception>
        public long Add(TranscodingRuleEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return this.Add(new[] { entity }).First();
        }

        /// <summary>
        /// Setup a batch insert of transcoding rules
        /// </summary>
        /// <param name="entities">The transcoding rule entities.</param>
        /// <returns>Primary keys of the created entities</returns>
        /// <exception cref="System.ArgumentNullException">If entities is null</exception>
        /// <exception cref="ArgumentException">If entities is empty collection</exception>
        public IEnumerable<long> Add(IList<TranscodingRuleEntity> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            if (entities.Count == 0)
            {
                throw new ArgumentException("Argument is empty collection", nameof(entities));
            }

            var findOutIfCodeEntityIdIsNeeded = entities.Where(entity => entity.DsdCodeEntity != null)
                .Select(entity => entity.DsdCodeEntity)
                .Any(entity => string.IsNullOrWhiteSpace(entity.EntityId));

            var parentId = entities.First().GetParentId();
            using (var context = new ContextWithTransaction(this._mappingStoreDatabase))
            {
                var connection = context.Connection;
                if (findOutIfCodeEntityIdIsNeeded)
                {
                    this.AddMissingEntityId(entities, connection, null);
                }

                // We need to add the local codes here before we can
                // add dsdcodes
                AddNewLocalCode(
                    context.Connection,
                    null,
                    entities.SelectMany(entity => entity.LocalCodes.Where(nameableEntity => string.IsNullOrWhiteSpace(nameableEntity.EntityId))));
                var listOfParameters
                    = Add(entities, context.Connection, null);
                AddExtraLocalCodes(entities, listOfParameters, context.Connection, null, context.DatabaseUnderContext);
                context.Complete();

                return listOfParameters.Select(parameters => parameters.Get<long>("p_pk"));
            }
        }

        /// <summary>
        /// Adds any missing entity ids in the supplied entities
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        private void AddMissingEntityId(
            IList<TranscodingRuleEntity> entities,
            DbConnection connection,
            DbTransaction transaction)
        {
            var transcodingId = entities.Select(entity => entity.ParentId).First();
            var parentIdParameterName = _mappingStoreDatabase.BuildParameterName("parentId");
            var sql = string.Format(CultureInfo.InvariantCulture, SqlGetCodeEntityId, parentIdParameterName);

            var parameter = new
            {
                parentId = transcodingId
            };

            var map = connection.Query(sql, parameter, transaction: transaction);

            if (!map.Any())
            {
                map = connection.Query(updateStatusQuery, transaction: transaction);
            }

            var result = map.Select(o => Tuple.Create((string)o.ID, (long)o.ITEM_ID))
                .ToDictionary(tuple => tuple.Item1, tuple => tuple.Item2);
            var entitiesToFix = entities
                .Where(entity => entity.DsdCodeEntity != null)
                .Select(entity => entity.DsdCodeEntity);

            foreach (var code in entitiesToFix)
            {
                if (string.IsNullOrWhiteSpace(code.ObjectId) && string.IsNullOrWhiteSpace(code.EntityId))
                {
                    throw new MissingInformationException("DsdCodeEntity doesn't contain neither an ObjectId nor a EntityId");
                }

                if (string.IsNullOrWhiteSpace(code.EntityId))
                {
                    long value;
                    if (result.TryGetValue(code.ObjectId, out value))
                    {
                        code.EntityId = value.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw new ResourceNotFoundException("TranscodingRuleEntity.DsdCodeEntity.ObjectId not found in mapping store DB");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the transcoding rule entity with the specified identifier.
        /// </summary>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="entityType">Type of the entity.</param>
        public void Delete(string entityId, EntityType entityType)
        {
            using (var connection = this._mappingStoreDatabase.CreateConnection())
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    var paramName = this._mappingStoreDatabase.BuildParameterName("p_tr_rule_id");
                    var parameters = new DynamicParameters();
                    parameters.Add(paramName, Convert.ToInt64(entityId), DbType.Int64);
                    // The following is done in order to delete the items that used to be local codes only
                    // of this id
                    var localCodesToDelete = connection.Query<long>(
                        $"SELECT LCD_ID FROM TRANSCODING_RULE_LOCAL_CODE WHERE TR_RULE_ID={paramName}",
                        parameters,
                        transaction: transaction);
                    connection.Execute($"DELETE FROM TRANSCODING_RULE WHERE TR_RULE_ID={paramName}", parameters, transaction: transaction);
                    var localCodeParamName = this._mappingStoreDatabase.BuildParameterName("localCodesToDelete");
                    var localCodeParameters = new
                    {
                        localCodesToDelete = localCodesToDelete
                    };
                    // Delete all the items that were only referenced by the entityID being deleted.
                    connection.Execute($"DELETE FROM ITEM WHERE ITEM_ID IN {localCodeParamName}", localCodeParameters, transaction: transaction);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Adds the new local code.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="localCodeEntities">The local code entities.</param>
        private static void AddNewLocalCode(
            IDbConnection connection,
            IDbTransaction transaction,
            IEnumerable<LocalCodeEntity> localCodeEntities)
        {
            var listOfParameters = new List<DynamicParameters>();
            var localCodeEntitiesPersisted = new List<ISimpleNameableEntity>();
            foreach (var entity in localCodeEntities)
            {
                var parentId = entity.GetParentId();
                var parameters = new DynamicParameters();
                parameters.Add("p_id", entity.ObjectId, DbType.AnsiString, ParameterDirection.Input);
                parameters.Add("p_column_id", parentId, DbType.Int64, ParameterDirection.Input);
                parameters.Add("p_pk", null, DbType.Int64, ParameterDirection.Output);
                listOfParameters.Add(parameters);
                localCodeEntitiesPersisted.Add(entity);
            }

            connection.Execute("INSERT_LOCAL_CODE", listOfParameters, transaction, null, CommandType.StoredProcedure);
            for (int index = 0; index < listOfParameters.Count; index++)
            {
                var pk = listOfParameters[index].Get<long>("p_pk");
                localCodeEntitiesPersisted[index].SetEntityId(pk);
            }
        }

        /// <summary>
        /// Adds the extra local codes.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="listOfParameters">The list of parameters.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="database">The database.</param>
        private static void AddExtraLocalCodes(
            IList<TranscodingRuleEntity> entities,
            IReadOnlyList<DynamicParameters> listOfParameters,
            IDbConnection connection,
            IDbTransaction transaction,
            Database database)
        {
            var listOfParametersToCreateExtraLocalCodes = new List<DynamicParameters>();
            var transcodingRuleIdParameterName = database.BuildParameterName("p_tr_rule_id");
            var localCodeParameterName = database.BuildParameterName("p_lcd_id");
            for (int k = 0; k < listOfParameters.Count; k++)
            {
                var transcodingRuleEntity = entities[k];
                transcodingRuleEntity.EntityId = listOfParameters[k].Get<long>("p_pk").ToString(CultureInfo.InvariantCulture);
                for (int i = 1; i < transcodingRuleEntity.LocalCodes.Count; i++)
                {
                    var entity = transcodingRuleEntity.LocalCodes[i];
                    var parameters = new DynamicParameters();
                    parameters.Add(transcodingRuleIdParameterName, transcodingRuleEntity.EntityId, DbType.Int64, ParameterDirection.Input);
                    parameters.Add(localCodeParameterName, entity.EntityId, DbType.Int64, ParameterDirection.Input);
                    listOfParametersToCreateExtraLocalCodes.Add(parameters);
                }
            }

            if (listOfParametersToCreateExtraLocalCodes.Count > 0)
            {
                var sql = string.Format(CultureInfo.InvariantCulture, SqlInsertRuleLocalCode, transcodingRuleIdParameterName, localCodeParameterName);
                connection.Execute(sql, listOfParametersToCreateExtraLocalCodes, transaction);
            }
        }

        /// <summary>
        /// Adds the specified entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns>The list of parameters holding the primary keys.</returns>
        private static List<DynamicParameters> Add(IList<TranscodingRuleEntity> entities, IDbConnection connection, IDbTransaction transaction)
        {
            var listOfParameters = new List<DynamicParameters>();
            foreach (var entity in entities)
            {
                var parameters = new DynamicParameters();
                parameters.Add("p_tr_id", entity.GetParentId(), DbType.Int64, ParameterDirection.Input);
                parameters.Add("p_tr_rule_id", null, DbType.Int64, ParameterDirection.Input);
                parameters.Add("p_lcd_id", entity.LocalCodes.First().GetEntityId(), DbType.Int64, ParameterDirection.Input);
                parameters.Add("p_cd_id", entity.DsdCodeEntity?.GetEntityId(), DbType.Int64, ParameterDirection.Input);
                parameters.Add("p_uncoded_value", entity.UncodedValue, DbType.String, ParameterDirection.Input);
                parameters.Add("p_pk", null, DbType.Int64, ParameterDirection.Output);
                listOfParameters.Add(parameters);
            }

            connection.Execute("UPDATE_TRANSCODING_RULE", listOfParameters, transaction, null, CommandType.StoredProcedure);
            return listOfParameters;
        }

        /// <summary>
        /// Persist a single <see cref="TranscodingRuleEntity"/>
        /// </summary>
        /// <param name="entity">The <see cref="TranscodingRuleEntity"/> to persist</param>
        /// <param name="database">The target databse</param>
        /// <returns>the SDMX RI database identifier</returns>
        private static long Import(TranscodingRuleEntity entity, Database database)
        {
            var storedProcedures = new StoredProcedures();
            var insertLocalCode = storedProcedures.InsertLocalCode;
            using (var dbCommand = insertLocalCode.CreateCommandWithDefaults(database))
            {
                for (int i = 0; i < entity.LocalCodes.Count; i++)
                {
                    var localCode = entity.LocalCodes[i];
                    insertLocalCode.CreateColumnIdParameter(dbCommand).Value = localCode.GetParentId();
                    insertLocalCode.CreateIdParameter(dbCommand).Value = localCode.ObjectId;
                    var parameter = (DbParameter)insertLocalCode.CreateOutputParameter(dbCommand);
                    dbCommand.ExecuteNonQuery();
                    localCode.EntityId = Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
                }
            }

            var updateTranscodingRule = storedProcedures.UpdateTranscodingRule;

            using (var dbCommand = updateTranscodingRule.CreateCommandWithDefaults(database))
            {
                if (entity.DsdCodeEntity != null)
                {
                    updateTranscodingRule.CreateCdIdParameter(dbCommand).Value = entity.DsdCodeEntity.GetEntityId();
                }

                if (!string.IsNullOrEmpty(entity.UncodedValue))
                {
                    updateTranscodingRule.CreateUncodedValueParameter(dbCommand).Value = entity.UncodedValue;
                }

                updateTranscodingRule.CreateLcdIdParameter(dbCommand).Value = entity.LocalCodes[0].GetEntityId();
                updateTranscodingRule.CreateTrIdParameter(dbCommand).Value = entity.GetParentId();

                var retValParameter = (DbParameter)updateTranscodingRule.CreateOutputParameter(dbCommand);

                dbCommand.ExecuteNonQuery();

                long entityId = (long)retValParameter.Value;

                if (entity.LocalCodes.Count > 1)
                {
                    for (int index = 1; index < entity.LocalCodes.Count; index++)
                    {
                        var localCodeEntity = entity.LocalCodes[index];
                        database.ExecuteNonQueryFormat(SqlInsertRuleLocalCode, entityId, localCodeEntity.GetEntityId());
                    }
                }

                return entityId;
            }
        }

        /// <summary>
        /// Replaces the code.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pathSplit">The paths</param>
        /// <param name="entityIdValue">The entity identifier value.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        private void ReplaceCode(
            PatchDocument document,
            string[] pathSplit,
            long entityIdValue,
            DbConnection connection,
            DbTransaction transaction)
        {
            if (document.Op == "replace" && pathSplit[1].Equals("entityId", StringComparison.OrdinalIgnoreCase))
            {
                long dsdCodeEntityId;
                if (long.TryParse(
                    (string)document.Value,
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out dsdCodeEntityId))
                {
                    var dsdCodeEntityIdParamName
                        = _mappingStoreDatabase.BuildParameterName("dsdCodeEntityId");
                    var entityIdValueParameterName = _mappingStoreDatabase.BuildParameterName("entityIdValue");
                    connection.Execute("UPDATE TRANSCODING_RULE_DSD_CODE SET CD_ID = " + dsdCodeEntityIdParamName + " WHERE TR_RULE_ID = "
                                       + entityIdValueParameterName, new { dsdCodeEntityId, entityIdValue }, transaction);
                }
            }
        }

        /// <summary>
        /// Replaces the uncoded value.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="entityIdValue">The entity identifier value.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        private void ReplaceUncodedValue(
            PatchDocument document,
            long entityIdValue,
            DbConnection connection,
            DbTransaction transaction)
        {
            if (document.Op == "replace")
            {
                var valueToPut = document.Value?.ToString();
                var valueParameterName = _mappingStoreDatabase.BuildParameterName("value");
                var entityIdValueParameterName = _mappingStoreDatabase.BuildParameterName("entityIdValue");
                connection.Execute("UPDATE TRANSCODING_RULE SET UNCODED_VALUE = " + valueParameterName + " WHERE TR_RULE_ID = "
                                   + entityIdValueParameterName, new { value = valueToPut, entityIdValue }, transaction);
            }
        }

        /// <summary>
        /// Replaces the local code identifier.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pathSplit">The path(s)split.</param>
        /// <param name="entityIdValue">The entity identifier value.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        private void ReplaceLocalCodeId(
            PatchDocument document,
            string[] pathSplit,
            long entityIdValue,
            DbConnection connection,
            DbTransaction transaction)
        {
            long localCodeEntityId;
            if (document.Op == "replace" && pathSplit[2].Equals("id", StringComparison.OrdinalIgnoreCase) && long.TryParse(pathSplit[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out localCodeEntityId))
            {
                DbString valueToPut = new DbString() { Value = document.Value?.ToString() ?? string.Empty, IsAnsi = true };
                var valueParameterName = _mappingStoreDatabase.BuildParameterName("value");
                var localCodeEntityIdParameterName = _mappingStoreDatabase.BuildParameterName("localCodeEntityId");
                var entityIdValueParameterName = _mappingStoreDatabase.BuildParameterName("entityIdValue");
                connection.Execute(
                    "UPDATE ITEM SET ID = " + valueParameterName + " WHERE ITEM_ID = " + localCodeEntityIdParameterName
                    + " and EXISTS (SELECT LCD_ID FROM TRANSCODING_RULE_LOCAL_CODE WHERE TR_RULE_ID = " + entityIdValueParameterName
                    + " and LCD_ID = " + localCodeEntityIdParameterName + ") ", new { value = valueToPut, localCodeEntityId, entityIdValue }, transaction);
            }
        }

        /// <summary>
        /// Deletes the children.
        /// </summary>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="childrenEntityType">Type of the entity.</param>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public void DeleteChildren(string entityId, EntityType childrenEntityType)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Add the transcoding rule entities from <paramref name="input"/> and output the results of each insert to <paramref name="responseWriter"/>.
        /// </summary>
        /// <param name="input">
        /// The input entities
        /// </param>
        /// <param name="responseWriter">
        /// The response writer.
        /// </param>
        /// <returns>
        /// the sum of the status.
        /// </returns>
        public List<StatusType> Add(IEntityStreamingReader input, IEntityStreamingWriter responseWriter)
        {
            var status = new List<StatusType>();
            while (input.MoveToNextEntity())
            {
                EntityWithResult entityWithResult = input.CurrentEntity;
                if (entityWithResult.Status == StatusType.Success)
                {
                    long entityId = this.Add((TranscodingRuleEntity)entityWithResult.Entity);
                    if (responseWriter != null)
                    {
                        entityWithResult.Entity.SetEntityId(entityId);
                        responseWriter.Write(entityWithResult.Entity);
                    }
                }
                else if (responseWriter != null)
                {
                    responseWriter.WriteStatus(entityWithResult.Status, entityWithResult.Message);
                }

                status.Add(entityWithResult.Status);
            }

            return status;
        }

        /// <summary>
        /// Imports the specified entities.
        /// This method does not re-use identifiers, including attached parents.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <param name="mapping">The mapping.</param>
        public void Import(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping)
        {
            var cache = new Dictionary<long, Dictionary<string, string>>();
            var specialMappingCache = new Dictionary<string, string>(StringComparer.Ordinal);
            using (var context = new ContextWithTransaction(this._mappingStoreDatabase))
            {
                GetSpecialCodeMapping(context.DatabaseUnderContext, specialMappingCache);
                this._entityImporterWithIdMapping.Import<TranscodingRuleEntity>(input, responseWriter, mapping, x =>
                {
                    GetCodeEntityId(x, context.DatabaseUnderContext, cache, specialMappingCache);
                    return Import(x, context.DatabaseUnderContext);
                }, this.UpdateLocalCodeDatasetColumnId);
                context.Complete();
            }
        }

        /// <summary>
        /// Fill the special code mapping with the codes of CL_UPDATE_STATUS
        /// </summary>
        /// <param name="database">The mapping store database.</param>
        /// <param name="specialMappingCache">The special mapping cache.</param>
        private static void GetSpecialCodeMapping(Database database, Dictionary<string, string> specialMappingCache)
        {
            _log.Debug("Creating special code mapping");
            using (var cmd = database.GetSqlStringCommand(updateStatusQuery))
            {
                CreateCodeMap(database, specialMappingCache, cmd);
            }

            _log.DebugFormat("Created special code mapping, {0} found", specialMappingCache.Count);
        }

        /// <summary>
        /// Get the dsd code entity and set the EntityId
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="database">The mapping store database.</param>
        /// <param name="cache">Cache of already mapped codelist</param>
        /// <param name="specialMappingCache">The special mapping cache for the CL_UPDATE_STATUS.</param>
        private static void GetCodeEntityId(TranscodingRuleEntity entity, Database database, Dictionary<long, Dictionary<string, string>> cache, Dictionary<string, string> specialMappingCache)
        {
            if (entity.DsdCodeEntity == null)
            {
                return;
            }

            var code = entity.DsdCodeEntity;
            if (string.IsNullOrWhiteSpace(code.ObjectId))
            {
                throw new MissingInformationException("DsdCodeEntity doesn't contain an ObjectId");
            }

            var parentId = entity.GetParentId();
            Dictionary<string, string> codeMap;
            if (cache.TryGetValue(parentId, out codeMap))
            {
                SetCodeEntityId(code, codeMap);
                return;
            }

            codeMap = new Dictionary<string, string>(StringComparer.Ordinal);
            using (var cmd =
                database.GetSqlStringCommandFormat(
                    SqlGetCodeEntityId,
                    database.CreateInParameter("parentId", DbType.Int64, parentId)))
            {
                CreateCodeMap(database, codeMap, cmd);
            }

            if (codeMap.Count == 0)
            {
                codeMap = specialMappingCache;
            }

            cache.Add(parentId, codeMap);
            SetCodeEntityId(code, codeMap);
        }

        /// <summary>
        /// Create a code map using the supplied <see cref="DbCommand"/> and <see cref="Database"/>
        /// </summary>
        /// <param name="database">The Mapping Store <see cref="Database"/></param>
        /// <param name="codeMap">The code map.</param>
        /// <param name="cmd">The <see cref="DbCommand"/></param>
        private static void CreateCodeMap(Database database, Dictionary<string, string> codeMap, DbCommand cmd)
        {
            using (var reader = database.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    codeMap[reader.GetString(0)] = Convert.ToString(reader.GetInt64(1), CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Set the Dsd Code Entity ID using the supplied <paramref name="codeMap"/>
        /// </summary>
        /// <param name="code">The <see cref="IIdentifiableEntity"/></param>
        /// <param name="codeMap">The code map to use.</param>
        /// <exception cref="ResourceNotFoundException">TranscodingRuleEntity.DsdCodeEntity.ObjectId not found in mapping store DB</exception>
        private static void SetCodeEntityId(IIdentifiableEntity code, Dictionary<string, string> codeMap)
        {
            string value;
            if (codeMap.TryGetValue(code.ObjectId, out value))
            {
                code.EntityId = value;
            }
            else
            {
                _log.ErrorFormat("Code {0} not found in codemap", code.ObjectId);
                throw new ResourceNotFoundException("TranscodingRuleEntity.DsdCodeEntity.ObjectId not found in mapping store DB");
            }
        }

        /// <summary>
        /// Updates the local code dataset column identifier.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="mapping">The mapping.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><c>true</c> if successful</returns>
        private bool UpdateLocalCodeDatasetColumnId(IEntity entity, EntityIdMapping mapping, IEntityStreamingWriter writer)
        {
            var transcodingRuleEntity = entity as TranscodingRuleEntity;
            if (transcodingRuleEntity.LocalCodes.Any())
            {
                foreach (var localCode in transcodingRuleEntity.LocalCodes)
                {
                    // map the column id if needed
                    localCode.ParentId = mapping.Get(
                        EntityType.ColumnDescriptorEntity,
                        localCode.ParentId);
                }
            }

            return true;
        }
    }
}
