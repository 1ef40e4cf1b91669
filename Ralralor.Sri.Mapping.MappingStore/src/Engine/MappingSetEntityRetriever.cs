/*
 * Reads mapping sets joined to their dataflow's ARTEFACT row and, where one exists, their
 * TIME_PRE_FORMATED row, filtered by mapping set id, dataflow URN and dataset id when these are
 * given. GetEntities keeps only the filters the WhereClauseBuilder turns into clauses, joins them
 * with AND, runs one query, and maps each returned row to one MappingSetEntity. The parent id is
 * not a stored key but a dataflow URN rebuilt from the agency, id and version parts. The time
 * pre-formatted columns become column entities whose parent is the mapping set's dataset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Api.Constants;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Retrieves mapping sets with the URN of their dataflow as parent id and their time pre-formatted columns
    /// </summary>
    public class MappingSetEntityRetriever : IEntityRetrieverEngine<MappingSetEntity>
    {
        /// <summary>
        /// The left outer join keeps mapping sets that have no time pre-formatted row; their
        /// OUTPUT_COLUMN comes back null, which is what leaves TimePreFormattedEntity null below.
        /// </summary>
        private const string Query =
            "select MS.MAP_SET_ID, MS.NAME, MS.DESCRIPTION, MS.DS_ID, MS.VALID_FROM, MS.VALID_TO, MS.IS_METADATA, A.ID, A.AGENCY, A.VERSION1, A.VERSION2, A.VERSION3, " +
            "T.OUTPUT_COLUMN, T.FROM_COLUMN, T.TO_COLUMN FROM MAPPING_SET MS INNER JOIN ARTEFACT A ON A.ART_ID = MS.DF_ID " +
            "LEFT OUTER JOIN TIME_PRE_FORMATED T ON T.MAP_SET_ID = MS.MAP_SET_ID";

        private readonly Database _database;

        /// <summary>
        /// Copied into every entity built here, the time pre-formatted columns included.
        /// </summary>
        private readonly string _storeId;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingSetEntityRetriever"/> class.
        /// </summary>
        /// <param name="database">The mapping store.</param>
        /// <param name="storeId">The store id.</param>
        public MappingSetEntityRetriever(Database database, string storeId)
        {
            this._database = database;
            this._storeId = storeId;
        }

        /// <summary>
        /// Retrieves the mapping sets with the entity id, the dataflow URN (parent id) and the dataset
        /// (additional criteria <see cref="EntityType.DatasetEntity"/>) of <paramref name="query"/>.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail; all values are read at any detail.</param>
        /// <returns>The mapping sets.</returns>
        public IEnumerable<MappingSetEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            var builder = new WhereClauseBuilder(this._database);
            // If the criteria hold no dataset, dataset stays null and is passed to the builder
            // like the other filters.
            query.AdditionalCriteria.TryGetValue(EntityType.DatasetEntity.ToString(), out var dataset);
            // The builder can return null for a filter, and those clauses are dropped so they add
            // neither SQL nor parameters.
            var where = new[]
            {
                builder.Build(query.EntityId.ValueConvert(), "MAP_SET_ID", "MS"),
                builder.BuildFromUrn(query.ParentId, "ID", "AGENCY", new[] { "VERSION1", "VERSION2", "VERSION3" }, "A"),
                builder.Build(dataset.ValueConvert(), "DS_ID", "MS")
            }.Where(clause => clause != null).ToArray();

            // With no clauses, no WHERE is added and the join of nothing is empty, so every
            // mapping set is read; with two clauses the SQL ends in " WHERE c1 AND c2".
            var sql = Query + (where.Length > 0 ? " WHERE " : string.Empty) + string.Join(" AND ", where.Select(clause => clause.WhereClause));
            // ToDictionary throws on a repeated key, so the clauses must use distinct parameter
            // names.
            var parameters = new DynamicParameters(where.SelectMany(clause => clause.Parameters).ToDictionary(pair => pair.Key, pair => pair.Value));
            var dataflow = SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Dataflow);
            return this._database.Query(sql, parameters).Select(row =>
            {
                // DS_ID is converted once so that the mapping set and its three time columns carry
                // the same dataset id string.
                string dataSetId = Convert.ToString(row.DS_ID, CultureInfo.InvariantCulture);
                // Null version parts are skipped, so VERSION1 = 1, VERSION2 = 0 and VERSION3 null
                // give "1.0".
                var version = string.Join(".", new object[] { row.VERSION1, row.VERSION2, row.VERSION3 }.Where(part => part != null));
                return new MappingSetEntity
                {
                    EntityId = Convert.ToString(row.MAP_SET_ID, CultureInfo.InvariantCulture),
                    StoreId = this._storeId,
                    Name = row.NAME,
                    Description = row.DESCRIPTION,
                    ParentId = dataflow.GenerateUrn((string)row.AGENCY, (string)row.ID, version).ToString(),
                    DataSetId = dataSetId,
                    ValidFrom = row.VALID_FROM,
                    ValidTo = row.VALID_TO,
                    IsMetadata = row.IS_METADATA,
                    TimePreFormattedEntity = row.OUTPUT_COLUMN == null ? null : new TimePreFormattedEntity
                    {
                        OutputColumn = this.Column((object)row.OUTPUT_COLUMN, dataSetId),
                        FromColumn = this.Column((object)row.FROM_COLUMN, dataSetId),
                        ToColumn = this.Column((object)row.TO_COLUMN, dataSetId)
                    }
                };
            }).ToList();
        }

        /// <summary>
        /// Ids are converted with the invariant culture, so a numeric key like 1234 becomes "1234"
        /// whatever the current culture.
        /// </summary>
        private DataSetColumnEntity Column(object columnId, string dataSetId)
        {
            return new DataSetColumnEntity { EntityId = Convert.ToString(columnId, CultureInfo.InvariantCulture), ParentId = dataSetId, StoreId = this._storeId };
        }
    }
}
