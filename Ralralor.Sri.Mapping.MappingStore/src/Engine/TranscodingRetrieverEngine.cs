/*
 * Loads transcoding records for a mapping store from the TRANSCODING table and turns each row into
 * a TranscodingEntity. GetEntities builds a filtered query from the entity and parent criteria,
 * then fills in each result in a fixed order. Scripts are loaded first. Time transcoding is loaded
 * only when no script is found. The advanced time transcoding retriever is used only when neither
 * was found. The Database passed to the constructor is shared by every query here and by the
 * helper retrievers built along the way.
 */
namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Dapper;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Engine;
    using Ralralor.Sri.Mapping.Api.Manager;
    using Ralralor.Sri.Mapping.Api.Model;
    using Ralralor.Sri.Mapping.MappingStore.Builder;
    using Ralralor.Sri.Mapping.MappingStore.Constant;
    using Ralralor.Sri.Mapping.MappingStore.Extension;
    using Ralralor.Sri.Mapping.MappingStore.Helpers;
    using Ralralor.Sri.Mapping.MappingStore.Model;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;
    using Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel;
    using TimeTranscodingEntity = Ralralor.Sri.Mapping.Api.Model.TimeTranscodingEntity;

    /// <summary>
    ///  The Transcoding retrieval engine
    /// </summary>
    /// <seealso cref="Ralralor.Sri.Mapping.Api.Engine.IEntityRetrieverEngine{TranscodingEntity}" />
    public class TranscodingRetrieverEngine : IEntityRetrieverEngine<TranscodingEntity>
    {
        /// <summary>
        /// The transcoding alias
        /// </summary>
        private const string TranscodingAlias = "TR";

        /// <summary>
        /// The transcoding query
        /// </summary>
        private const string TranscodingQuery = "SELECT TR.MAP_ID, TR.TR_ID, TR.EXPRESSION FROM TRANSCODING TR {0} {1}";

        /// <summary>
        /// The database manager
        /// </summary>
        private readonly Database _database;

        /// <summary>
        /// The mapping store manager
        /// </summary>
        private readonly IMappingStoreManager _mappingStoreManager;

        /// <summary>
        /// The advanced time transcoding retriever
        /// </summary>
        private readonly AdvanceTimeTranscodingRetriever _advanceTimeTranscodingRetriever;

        /// <summary>
        /// The store identifier
        /// </summary>
        private readonly string _storeId;

        /// <summary>
        /// The time sql
        /// </summary>
        private const string TimeTranscodingSqlFormat = @"SELECT T.FREQ, T.YEAR_COL_ID, T.PERIOD_COL_ID, T.DATE_COL_ID, T.EXPRESSION , DC.NAME as DATE_NAME, YC.NAME as YEAR_NAME, PC.NAME as PERIOD_NAME
FROM TIME_TRANSCODING T 
LEFT OUTER JOIN DATASET_COLUMN DC ON DC.COL_ID = T.DATE_COL_ID
LEFT OUTER JOIN DATASET_COLUMN YC ON YC.COL_ID = T.YEAR_COL_ID
LEFT OUTER JOIN DATASET_COLUMN PC ON PC.COL_ID = T.PERIOD_COL_ID
WHERE TR_ID = {0}  ";

        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingRetrieverEngine" /> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="mappingStoreManager">The mapping store manager.</param>
        /// <param name="storeId">The store identifier.</param>
        /// <exception cref="ArgumentNullException"><paramref name="databaseManager"/> is null</exception>
        public TranscodingRetrieverEngine(Database databaseManager, IMappingStoreManager mappingStoreManager, string storeId)
        {
            _database = databaseManager;
            _mappingStoreManager = mappingStoreManager;
            _storeId = storeId;
            // The fields are assigned before this check, so a null database still throws before
            // the advanced retriever is built.
            if (databaseManager == null)
            {
                throw new ArgumentNullException(nameof(databaseManager));
            }

            // The advanced retriever runs its queries on the same Database instance as this
            // engine.
            this._advanceTimeTranscodingRetriever = new AdvanceTimeTranscodingRetriever(databaseManager);
            this._database = databaseManager;
        }

        /// <summary>
        /// Gets the entities based on the filter provided by the entityQuery
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail.</param>
        /// <returns>
        /// The list of entities
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="query"/> is null.</exception>
        public IEnumerable<TranscodingEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            // A new WhereClauseBuilder is made per call and bound to this database, so parameter
            // naming follows that database's conventions.
            Database db = this._database;
            var builder = new WhereClauseBuilder(db);

            // Each criterion yields a clause for its own column under the TR alias. A criterion
            // the builder does not turn into a clause comes back null and is dropped on the next
            // line.
            var whereClauseParametersList = new List<WhereClauseParameters>
                                            {
                                                builder.Build(query.EntityId.ValueConvert(), "TR_ID", TranscodingAlias), 
                                                builder.Build(query.ParentId, "MAP_ID", TranscodingAlias)
                                            };

            var whereClauseParametersArray = whereClauseParametersList.Where(parameters => parameters != null).ToArray();
            var whereClauses = whereClauseParametersArray.Select(parameters => parameters.WhereClause);
            // With no surviving clauses, both placeholders of TranscodingQuery become empty and
            // every transcoding row is returned. With two clauses, the query ends in WHERE
            // followed by both clauses joined by AND.
            var whereClause = whereClauseParametersArray.Length > 0 ? "WHERE" : string.Empty;
            var sqlQuery = string.Format(CultureInfo.InvariantCulture, TranscodingQuery, whereClause, string.Join(" AND ", whereClauses));
            // All clause parameters are merged into one dictionary keyed without regard to case,
            // so two clauses using the same parameter name would make ToDictionary throw.
            var queryParameters = new DynamicParameters(whereClauseParametersArray.SelectMany(parameters => parameters.Parameters).ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.OrdinalIgnoreCase));

            // The LINQ query is deferred. StoreId takes the database name, not the store id given
            // to the constructor.
            var res = from t in db.Query<dynamic>(sqlQuery, queryParameters)
                      select new TranscodingEntity()
                          {
                              ParentId = Convert.ToString((long)t.MAP_ID, CultureInfo.InvariantCulture), 
                              EntityId = Convert.ToString((long)t.TR_ID, CultureInfo.InvariantCulture), 
                              StoreId = db.Name, 
                              Expression = t.EXPRESSION as string
                          };
            // Materialising here means the loop below mutates the same objects that are returned,
            // and every query has run before the method returns.
            var results = res.ToArray();
            for (int index = 0; index < results.Length; index++)
            {
                var transcodingEntity = results[index];

                // The order matters: a transcoding with a script skips both time lookups, and one
                // with time transcoding skips the advanced lookup.
                UpdateTranscodingScript(transcodingEntity, db);
                if (!transcodingEntity.HasScript())
                {
                    UpdateTranscodingTime(transcodingEntity, db);
                    if (!transcodingEntity.HasTimeTrascoding())
                    {
                        transcodingEntity.AdvancedTimeTranscoding = this._advanceTimeTranscodingRetriever.Retrieve(transcodingEntity.GetEntityId());
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Updates the transcoding time.
        /// </summary>
        /// <param name="transcodingEntity">The transcoding entity.</param>
        /// <param name="db">The database.</param>
        private void UpdateTranscodingTime(TranscodingEntity transcodingEntity, Database db)
        {
            long id = transcodingEntity.GetEntityId();
            // The database-specific parameter name is put into the SQL text, while the value is
            // bound under the bare name transcodingId.
            string idParameterName = db.BuildParameterName("transcodingId");
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("transcodingId", id, dbType: System.Data.DbType.Int64);
            List<dynamic> list = db.Query<dynamic>(string.Format(CultureInfo.InvariantCulture, TimeTranscodingSqlFormat, idParameterName), dynamicParameters).ToList();
            // When no time transcoding rows exist, TimeTranscoding is left untouched, and the
            // caller's HasTimeTrascoding check then decides whether the advanced lookup runs.
            if (!list.Any())
            {
                return;
            }

            transcodingEntity.TimeTranscoding = new List<TimeTranscodingEntity>();
            var rules = new List<TranscodingRuleEntity>();
            // The rule retriever is chosen by mapping store version. Without a mapping store
            // manager, the non-53 retriever is used. The rules are loaded once per transcoding and
            // shared by every time row below.
            if (_mappingStoreManager != null && MappingStoreVersionHelper.IsVersion53(_mappingStoreManager, _storeId))
            {
                var transcodingRuleRetriever = new TranscodingRuleRetrieverEngine53(_database);
                rules = transcodingRuleRetriever.GetEntities(new EntityQuery() { ParentId = new Criteria<string>(OperatorType.Exact, transcodingEntity.EntityId) }, Detail.Full).ToList();
            }
            else
            {
                var transcodingRuleRetriever = new TranscodingRuleRetrieverEngine(_database);
                rules = transcodingRuleRetriever.GetEntities(new EntityQuery() { ParentId = new Criteria<string>(OperatorType.Exact, transcodingEntity.EntityId) }, Detail.Full).ToList();
            }

            foreach (dynamic t in list)
            {
                // The frequency comes straight from the FREQ column and is later used as the key
                // into the period codelist map.
                var timeTranscodingEntity = new TimeTranscodingEntity { ParentId = transcodingEntity.EntityId, Frequency = t.FREQ };
                // DATE_COL_ID is null when the time transcoding has no date column, so DateColumn
                // is set only when one exists.
                dynamic dateId = t.DATE_COL_ID?.ToString();
                if (dateId != null)
                {
                    timeTranscodingEntity.DateColumn = new DataSetColumnEntity { EntityId = dateId, Name = t.DATE_NAME };
                }

                // The expression is wrapped in a store model together with the frequency and
                // numeric transcoding id, so the parser can read the year and period positions
                // from it.
                Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel.TimeTranscodingEntity model = new Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel.TimeTranscodingEntity(t.FREQ, Convert.ToInt64(transcodingEntity.EntityId))
                {
                    Expression = t.EXPRESSION 
                };

                var parser = TimeExpressionParser.CreateExpression(model);
                // Period and year settings are filled only when their column ids are present. Both
                // take their start and length from the same parsed expression.
                if (t.PERIOD_COL_ID != null)
                {
                    timeTranscodingEntity.Period = new PeriodTimeTranscoding();
                    timeTranscodingEntity.Period.Start = parser.PeriodStart;
                    timeTranscodingEntity.Period.Length = parser.PeriodLength;
                    timeTranscodingEntity.Period.Column = new DataSetColumnEntity { EntityId = t.PERIOD_COL_ID.ToString(), Name = t.PERIOD_NAME };
                    Ralralor.Sri.MappingStoreRetrieval.Model.PeriodObject codeList = null;
                    // Only rules whose DSD code is in the period codelist for this frequency are
                    // kept. For a frequency missing from the map, Period.Rules stays unset.
                    if (Ralralor.Sri.MappingStoreRetrieval.Constants.PeriodCodelist.PeriodCodelistIdMap.TryGetValue(timeTranscodingEntity.Frequency, out codeList))
                    {
                        timeTranscodingEntity.Period.Rules = rules.Where(x => codeList.Codes.Contains(x.DsdCodeEntity.ObjectId)).ToList();
                    }
                }

                if (t.YEAR_COL_ID != null)
                {
                    timeTranscodingEntity.Year = new TimeTranscoding();
                    timeTranscodingEntity.Year.Start = parser.YearStart;
                    timeTranscodingEntity.Year.Length = parser.YearLength;
                    timeTranscodingEntity.Year.Column = new DataSetColumnEntity { EntityId = t.YEAR_COL_ID.ToString(), Name = t.YEAR_NAME };
                }

                // IsDateTime is copied from the parser whether or not any year or period column
                // was found.
                timeTranscodingEntity.IsDateTime = parser.IsDateTime;
                transcodingEntity.TimeTranscoding.Add(timeTranscodingEntity);
            }
        }

        /// <summary>
        /// Updates the transcoding script.
        /// </summary>
        /// <param name="transcodingEntity">The transcoding entity.</param>
        /// <param name="db">The database.</param>
        private void UpdateTranscodingScript(TranscodingEntity transcodingEntity, Database db)
        {
            long id = transcodingEntity.GetEntityId();
            // The property name of the anonymous object passed below must match the bare name id
            // for the value to bind.
            string idParameterName = db.BuildParameterName("id");
            string sql = string.Format(CultureInfo.InvariantCulture, "SELECT TR_SCRIPT_ID,SCRIPT_TITLE,SCRIPT_CONTENT FROM TRANSCODING_SCRIPT WHERE TR_ID = {0}", idParameterName);
            List<dynamic> dynamics = db.Query<dynamic>(sql, new { id }).ToList();
            // Script is always replaced with a list, even an empty one, so the caller's HasScript
            // check sees no script when no rows match.
            transcodingEntity.Script = new List<TranscodingScriptEntity>();
            foreach (dynamic x in dynamics)
            {
                // Each script row keeps its own id as EntityId and links back to the transcoding
                // through ParentId.
                transcodingEntity.Script.Add(new TranscodingScriptEntity() { EntityId = x.TR_SCRIPT_ID.ToString(), ParentId = transcodingEntity.EntityId, Content = x.SCRIPT_CONTENT, Name = x.SCRIPT_TITLE });
            }
        }

        /// <summary>
        /// Writes all the specific entities identified by the provided query
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail.</param>
        /// <param name="entityWriter">The entity writer.</param>
        public void WriteEntities(IEntityQuery query, Detail detail, IEntityStreamingWriter entityWriter)
        {
            // Because GetEntities returns an already filled array, every lookup has finished
            // before the writer receives any entity.
            entityWriter.Write(this.GetEntities(query, detail));
        }
    }
}
