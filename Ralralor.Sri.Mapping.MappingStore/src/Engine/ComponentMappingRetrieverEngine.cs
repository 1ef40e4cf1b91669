/*
 * Reads component mappings from a mapping store database and turns them into
 * ComponentMappingEntity objects. The constructor builds, for each Detail level, a select list
 * with upper-case aliases, plus a case-insensitive map from two additional criteria names to CM
 * columns. GetEntities turns the query's entity id, parent id and those criteria into a
 * parameterised WHERE clause. It then runs one SELECT over a fixed chain of left outer joins
 * through Dapper and passes the rows to ExtractComponentMappings. That method groups the rows by
 * mapping id, because the joins can return several rows for one mapping, and builds one entity per
 * group. WriteEntities hands the same list to a streaming writer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Dapper;

using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

using log4net;

using Org.Sdmxsource.Util;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    ///     The component mapping retriever engine.
    /// </summary>
    public class ComponentMappingRetrieverEngine : IEntityRetrieverEngine<ComponentMappingEntity>
    {
        #region Static Fields

        /// <summary>
        ///     The _log.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(ComponentMappingRetrieverEngine));

        #endregion

        /// <summary>
        ///     The Component Mapping alias.
        /// </summary>
        private const string ComponentMappingAlias = "CM";

        /// <summary>
        ///     The JOIN string.
        /// </summary>
        private const string JoinString =
            "COMPONENT_MAPPING CM " +
            "LEFT OUTER JOIN COM_COL_MAPPING_COLUMN MCOL ON MCOL.MAP_ID = CM.MAP_ID " +
            "LEFT OUTER JOIN COM_COL_MAPPING_COMPONENT MCOM ON CM.IS_METADATA=0 AND MCOM.MAP_ID = CM.MAP_ID " +
            "LEFT OUTER JOIN META_COL_MAPPING_COMPONENT META ON CM.IS_METADATA=1 AND META.MAP_ID = CM.MAP_ID " +
            "Left Outer Join COMPONENT C on C.COMP_ID = MCOM.COMP_ID "
            + " LEFT OUTER JOIN TRANSCODING TR ON TR.MAP_ID = CM.MAP_ID "
            + "LEFT OUTER JOIN DATASET_COLUMN DC ON DC.COL_ID = MCOL.COL_ID";

        /// <summary>
        /// The database.
        /// </summary>
        private readonly Database _database;

        /// <summary>
        ///     The _fields to return.
        /// </summary>
        private readonly IDictionary<Detail, IList<string>> _fieldsToReturn;

        /// <summary>
        ///     The _integer additional properties.
        /// </summary>
        private readonly IDictionary<string, string> _integerAdditionalProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentMappingRetrieverEngine"/> class.
        /// </summary>
        /// <param name="databaseManager">
        /// The database manager.
        /// </param>
        public ComponentMappingRetrieverEngine(Database databaseManager)
        {
            this._database = databaseManager;
            // A null database manager makes construction fail, so no engine exists without a
            // database.
            if (databaseManager == null)
            {
                throw new ArgumentNullException(nameof(databaseManager));
            }

            //// For the fields to return use ToUpper as the IDataReader structure is determined by the db provider which may not be match case on the field.

            this._integerAdditionalProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "ParentId", "COMP_ID" }, { "ColumnId", "COL_ID" }
                                                                                };
            this._database = databaseManager;
            // GetEntities indexes this dictionary directly with the requested Detail, so a Detail
            // value with no entry here throws KeyNotFoundException at query time.
            this._fieldsToReturn = new Dictionary<Detail, IList<string>>();
            // The aliases here are the member names ExtractComponentMappings reads from each
            // dynamic row (ENTITYID, NAME, COLUMNID, COMID, LASTRETRIVAL and so on), so an alias
            // and its reader must change together. IS_METADATA keeps its column name because it
            // has no alias.
            this._fieldsToReturn.Add(
                Detail.Full,
                new[]
                    {
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_ID as {0}", 
                            "EntityId".ToUpper(CultureInfo.InvariantCulture)), 
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "C.ID as {0}", 
                            "Name".ToUpper(CultureInfo.InvariantCulture)),
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.Constant as {0}", 
                            "ConstantValue".ToUpper(CultureInfo.InvariantCulture)), 
                        string.Format(CultureInfo.InvariantCulture, "CM.Type as {0}", "Type".ToUpper(CultureInfo.InvariantCulture)), 
                        "MCOL.COL_ID as COLUMNID",
                        "MCOM.COMP_ID as COMID", 
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_SET_ID as {0}", 
                            "ParentId".ToUpper(CultureInfo.InvariantCulture)), 
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "TR.TR_ID as {0}", 
                            "TranscodingId".ToUpper(CultureInfo.InvariantCulture)),
                        "DC.DESCRIPTION as DATACOLUMNDESCRIPTION", 
                        "DC.LASTRETRIEVAL as LASTRETRIVAL", 
                        "DC.NAME as DATASETCOLUMNNAME", 
                        "DC.DS_ID as DATASETID",
                        "CM.DEFAULT_VALUE as DEFAULTVALUE",
                        "CM.IS_METADATA",                        
                        "META.SDMX_ID as METADATA_ATTRIBUTE_SDMX_ID"
                    });
            // IdOnly selects just the mapping id, component id and mapping set id, so the
            // extractor finds none of the Full columns in these rows.
            this._fieldsToReturn.Add(
                Detail.IdOnly, 
                new[]
                    {
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_ID as {0}", 
                            "EntityId".ToUpper(CultureInfo.InvariantCulture)), 
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "C.ID as {0}", 
                            "Name".ToUpper(CultureInfo.InvariantCulture)),
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_SET_ID as {0}", 
                            "ParentId".ToUpper(CultureInfo.InvariantCulture))
                    });
            // NameableOnly uses the same three columns as IdOnly.
            this._fieldsToReturn.Add(
                Detail.NameableOnly, 
                new[]
                    {
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_ID as {0}", 
                            "EntityId".ToUpper(CultureInfo.InvariantCulture)), 
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "C.ID as {0}", 
                            "Name".ToUpper(CultureInfo.InvariantCulture)),
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "CM.MAP_SET_ID as {0}", 
                            "ParentId".ToUpper(CultureInfo.InvariantCulture))
                    });
        }

        #region Public Methods and Operators

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="query">
        /// The query.
        /// </param>
        /// <param name="detail">
        /// The detail.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{ComponentMappingEntity}"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public IEnumerable<ComponentMappingEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            // A null query is rejected before any SQL is built.
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            Database db = this._database;

            // The builder returns one WhereClauseParameters per criterion, or null, which is
            // filtered out below.
            var builder = new WhereClauseBuilder(db);
            IList<WhereClauseParameters> whereClauseParametersList = new List<WhereClauseParameters>();
            // The entity id filters CM.MAP_ID and the parent id filters CM.MAP_SET_ID, both on the
            // component mapping alias.
            whereClauseParametersList.Add(builder.Build(query.EntityId.ValueConvert(), "MAP_ID", ComponentMappingAlias));
            whereClauseParametersList.Add(builder.Build(query.ParentId, "MAP_SET_ID", ComponentMappingAlias));

            // Each of the two extra criteria is added only when the query carries a criterion
            // under that key, so "ParentId" filters CM.COMP_ID and "ColumnId" filters CM.COL_ID.
            foreach (var pair in this._integerAdditionalProperties)
            {
                ICriteria<string> criteria;
                if (query.AdditionalCriteria.TryGetValue(pair.Key, out criteria))
                {
                    whereClauseParametersList.Add(builder.Build(criteria.ValueConvert(), pair.Value, ComponentMappingAlias));
                }
            }

            // The select list is chosen by the requested detail and joined into one
            // comma-separated string.
            string fieldsToReturn = string.Join(", ", this._fieldsToReturn[detail]);
            // Null entries are criteria that produced no clause, and they contribute neither SQL
            // text nor parameters.
            WhereClauseParameters[] parametersArray = whereClauseParametersList.Where(parameters => parameters != null).ToArray();
            IEnumerable<string> whereClause = parametersArray.Select(parameters => parameters.WhereClause);
            // The WHERE keyword is written only when at least one clause exists, so a query with
            // no criteria returns every mapping row.
            string where = parametersArray.Length > 0 ? "WHERE" : string.Empty;

            // For example, with an entity id and a parent id set, this becomes "select <fields>
            // FROM COMPONENT_MAPPING CM LEFT OUTER JOIN ... WHERE <id clause> AND <parent
            // clause>".
            string allQuery = string.Format(
                CultureInfo.InvariantCulture, 
                "select {0} FROM {1} {2} {3}", 
                fieldsToReturn, 
                JoinString, 
                where, 
                string.Join(" AND ", whereClause));
            // All clause parameters are merged into one case-insensitive dictionary, so two
            // clauses that produce the same name, even in a different case, make ToDictionary
            // throw ArgumentException.
            var dynamicParms = new DynamicParameters(
                parametersArray.SelectMany(parameters => parameters.Parameters).ToDictionary(
                    pair => pair.Key, 
                    pair => pair.Value, 
                    StringComparer.OrdinalIgnoreCase));
            // The rows are materialised into a list so the extractor can group them.
            var all = db.Query(allQuery, dynamicParms, "GetEntities").ToList();

            return this.ExtractComponentMappings(all);
        }

        /// <summary>
        /// Writes the entities.
        /// </summary>
        /// <param name="query">
        /// The query.
        /// </param>
        /// <param name="detail">
        /// The detail.
        /// </param>
        /// <param name="entityWriter">
        /// The entity writer.
        /// </param>
        public void WriteEntities(IEntityQuery query, Detail detail, IEntityStreamingWriter entityWriter)
        {
            // The entities are fully loaded and built before the writer receives them.
            entityWriter.Write(this.GetEntities(query, detail));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The extract component mappings.
        /// </summary>
        /// <param name="rows">
        /// The rows.
        /// </param>
        /// <returns>
        /// The <see cref="List{ComponentMappingEntity}"/>.
        /// </returns>
        private List<ComponentMappingEntity> ExtractComponentMappings(List<dynamic> rows)
        {
            var mappingEntities = new List<ComponentMappingEntity>();
            // The column join returns one row per mapped column. For example, mapping 7 with two
            // columns gives two rows with ENTITYID 7, and they form one group here.
            foreach (IGrouping<dynamic, dynamic> grouping in rows.GroupBy(item => item.ENTITYID))
            {
                // Mapping-level values are read from the first row of the group only, even when
                // later rows of the group differ in them.
                dynamic first = grouping.First();
                var mapping = new ComponentMappingEntity
                                  {
                                      StoreId = this._database.Name,
                                      ConstantValue = first.CONSTANTVALUE, 
                                      Type = first.TYPE, 
                                      DefaultValue = first.DEFAULTVALUE,
                                      TranscodingId = first.TRANSCODINGID?.ToString(), 
                                      IsMetadata = Convert.ToBoolean(first.IS_METADATA),
                                      MetadataAttributeSdmxId = first.METADATA_ATTRIBUTE_SDMX_ID
                                  };
                mapping.SetParentId((long)first.PARENTID);
                mapping.SetEntityId((long)first.ENTITYID);
                // The `is long` test matches only a boxed Int64. A null COMID, for example when no
                // component row was joined, leaves Component unset.
                if (first.COMID is long)
                {
                    mapping.Component = new Component { ObjectId = (string)first.NAME };
                    mapping.Component.SetEntityId((long)first.COMID);
                }

                // Columns are collected only for mappings without a constant value, so a constant
                // mapping gets no columns even if the join returned some.
                if (string.IsNullOrWhiteSpace(mapping.ConstantValue))
                {
                    foreach (var item in grouping)
                    {
                        // Rows whose left join found no column have a null COLUMNID and are
                        // skipped.
                        if (item.COLUMNID is long)
                        {
                            var column = new DataSetColumnEntity();
                            column.SetParentId((long)item.DATASETID);
                            column.Description = item.DATACOLUMNDESCRIPTION;
                            column.SetEntityId((long)item.COLUMNID);
                            column.LastRetrieval = item.LASTRETRIVAL;
                            column.Name = item.DATASETCOLUMNNAME;
                            // The status comes from the mapping's transcoding, so every column of
                            // one mapping gets the same IsMapped value.
                            column.IsMapped = mapping.HasTranscoding()
                                                  ? ColumnMappingStatus.Mapped
                                                  : ColumnMappingStatus.NotMapped;
                            mapping.GetColumns().Add(column);
                        }
                    }
                }

                // The checks below apply only when the collected column list fails
                // ValidCollection.
                if (!mapping.GetColumns().ValidCollection())
                {
                    if (string.IsNullOrWhiteSpace(mapping.ConstantValue))
                    {
                        _log.ErrorFormat(
                            "Mapping without columns or constant value detected with entity id {0}", mapping.EntityId);

                        // An attribute mapping (type "A") with neither columns, constant nor
                        // component id is logged and left out of the result entirely.
                        if (string.IsNullOrWhiteSpace(mapping?.Component?.ObjectId) && "A".Equals(mapping.Type))
                        {
                            // If we have an attribute mapping with no components we have to back from it.
                            _log.ErrorFormat(
                                "Mapping with entity id={0} seems corrupted skipping", mapping.EntityId);
                            continue;
                        }

                        // Any other mapping with neither columns nor constant is still returned,
                        // with its constant value set to "PLACEHOLDER".
                        mapping.ConstantValue = "PLACEHOLDER";
                    }
                }

                mappingEntities.Add(mapping);
            }

            // The list is in the order in which each mapping id first appears in the rows, and the
            // SQL has no ORDER BY.
            return mappingEntities;
        }

        #endregion
    }
}
