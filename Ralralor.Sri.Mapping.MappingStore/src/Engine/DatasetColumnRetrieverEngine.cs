using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Extension;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Retrieves the <see cref="DataSetColumnEntity"/> from the database tables DATASET_COLUMN
    /// </summary>
    public class DatasetColumnRetrieverEngine : IEntityRetrieverEngine<DataSetColumnEntity>
    {
        /// <summary>
        /// The MappingStatus is flagged as:
        /// 
        /// 0 - Not mapped if the record is not contained in the COM_COL_MAPPING_COLUMN table
        /// 1 - Mapped if the record is contained in the COM_COL_MAPPING_COLUMN table and the corresponding mapping has no record in the TRANSCODING table
        /// 2 - Transcoded if the record is contained in the COM_COL_MAPPING_COLUMN table and the corresponding mapping has a record in the TRANSCODING table
        /// </summary>
        private const string MappingStatus =
            "(select case when count(TR.MAP_ID) > 0 then 2 when count(M.COL_ID) > 0 then 1 else 0 end  " +
            "from COM_COL_MAPPING_COLUMN M left outer join TRANSCODING TR ON M.MAP_ID = TR.MAP_ID where M.COL_ID = DC.COL_ID ) as IsMapped";
        
        /// <summary>
        /// The TimePreFormatedStatus is flagged as:
        /// 
        /// 1 - If the record is a TimePreFormated output or input column
        /// 0 - else
        /// </summary>
        private const string TimePreFormattedStatus =
                "(select case when count(DISTINCT TF_OUT.MAP_SET_ID) > 0 OR count(DISTINCT TF_FROM.MAP_SET_ID) > 0 OR count(DISTINCT TF_TO.MAP_SET_ID) > 0 then 1 else 0 end " +
                "from DATASET_COLUMN DCI left outer join TIME_PRE_FORMATED TF_OUT on TF_OUT.OUTPUT_COLUMN = DCI.COL_ID " +
                "left outer join TIME_PRE_FORMATED TF_FROM on TF_FROM.FROM_COLUMN= DCI.COL_ID " +
                "left outer join TIME_PRE_FORMATED TF_TO on TF_TO.TO_COLUMN = DCI.COL_ID where DCI.COL_ID = DC.COL_ID) as IsTimePreFormatted";

        /// <summary>
        /// The alias for DATASET_COLUMN table
        /// </summary>
        private const string DatasetColumnAlias = "DC";
        private readonly Database _database;
        private readonly IDictionary<Detail, IList<string>> _fieldsToReturn;

        public DatasetColumnRetrieverEngine(Database databaseManager)
        {
            if (databaseManager == null)
            {
                throw new ArgumentNullException(nameof(databaseManager));
            }

            this._database = databaseManager;

            _fieldsToReturn = new Dictionary<Detail, IList<string>>();
            _fieldsToReturn.Add(Detail.Full, new[] { "DC.COL_ID as EntityId", "DC.NAME as Name", "DC.Description Description", "DC.DS_ID as ParentId", "DC.LASTRETRIEVAL as LastRetrieval", MappingStatus, TimePreFormattedStatus });
            _fieldsToReturn.Add(Detail.Base, new[] { "DC.COL_ID as EntityId", "DC.NAME as Name" });
            _fieldsToReturn.Add(Detail.IdOnly, _fieldsToReturn[Detail.Base]);
            _fieldsToReturn.Add(Detail.AllStubs, new[] { "DC.COL_ID as EntityId" });
        }

        /// <summary>
        /// Retrieves a subset on entities based on the <paramref name="query"/>
        /// </summary>
        /// <param name="query">The <see cref="IEntityQuery"/> providing the arguments for retrieving the entities.</param>
        /// <param name="detail"></param>
        /// <returns>The entities matching the query</returns>
        /// <exception cref="ArgumentNullException"><paramref name="query"/> is <see langword="null"/>.</exception>
        public IEnumerable<DataSetColumnEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            List<DataSetColumnEntity> results = new List<DataSetColumnEntity>();
            this.RetrieveEntities(query, detail, results.Add);
            return results;
        }

        public void WriteEntities(IEntityQuery query, Detail detail, IEntityStreamingWriter entityWriter)
        {
            this.RetrieveEntities(query, detail, entityWriter.Write);
        }

        private void RetrieveEntities(IEntityQuery query, Detail detail, Action<DataSetColumnEntity> action)
        {
            var database = this._database;
            var whereClauseBuilder = new WhereClauseBuilder(database);
            var whereClauseParametersList = new List<Model.WhereClauseParameters>
            {
                whereClauseBuilder.Build(query.EntityId.ValueConvert(), "COL_ID", DatasetColumnAlias),
                whereClauseBuilder.Build(query.ParentId, "DS_ID", DatasetColumnAlias)
            };

            var fields = string.Join(", ", this._fieldsToReturn[detail]);
            var parametersForClause = whereClauseParametersList.Where(parameters => parameters != null).ToArray();

            var whereClause = parametersForClause.Select(parameters => parameters.WhereClause);
            string whereClauseString = parametersForClause.Length != 0 ? "WHERE" : string.Empty;
            string sql = string.Format(CultureInfo.InvariantCulture, "select {0} FROM {1} {2} {3}", fields, $"DATASET_COLUMN {DatasetColumnAlias}", whereClauseString, string.Join(" AND ", whereClause));
            CommonEntityRetriever.RetrieveEntities(action, database, parametersForClause, sql);
        }
    }
}
