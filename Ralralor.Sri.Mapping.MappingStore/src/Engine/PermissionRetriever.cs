/*
 * Fills each permission entity's Permissions dictionary with structure URNs, each mapped to
 * "read_write". User entities are resolved one by one through MaintainableRefRetrieverEngine, for
 * dataflows and then categories. Dataset and database-connection entities instead share one SQL
 * query. Its table names depend on the entity type, and it runs in batches of up to 1000 ids. Each
 * returned row becomes a dataflow URN built from agency, id and version parts, and category ids
 * are turned into URNs through a map loaded once at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sdmxsource.Extension.Engine;
using Ralralor.Sri.MappingStore.Store;
using Ralralor.Sri.MappingStore.Store.Engine;
using Ralralor.Sri.MappingStore.Store.Extension;
using Ralralor.Sri.MappingStore.Store.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
using Org.Sdmxsource.Sdmx.Api.Util;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    public class PermissionRetriever : IPermissionRetriever
    {
        /// <summary>
        /// Database used both to run the permission query and to build its parameter name.
        /// </summary>
        private readonly Database _db;

        /// <summary>
        /// Maps category artefact ids to URNs; loaded once here so CATEGORYID values in query rows
        /// can be turned into URNs without further queries.
        /// </summary>
        private readonly IDictionary<long, string> _categoryUrnMap;

        private readonly IDictionary<long, string> _dataflowUrnMap;

        public PermissionRetriever(Database db)
        {
            this._db = db;
            var maintainableRefRetrieverEngine = new MaintainableRefRetrieverEngine(db, new MappingStoreRetrievalManager(db));
            this._categoryUrnMap = maintainableRefRetrieverEngine.RetrievesUrnMap(SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Category));
        }

        public void UpdatePermissions<TPermissionEntity>(List<TPermissionEntity> entities)
            where TPermissionEntity : class, IPermissionEntity
        {
            // A null or empty list returns without touching any entity.
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            // Only the first entity's type is checked, so the whole list follows the branch chosen
            // for it.
            if (entities.First().TypeOfEntity == EntityType.User)
            {
                foreach (var entity in entities)
                {
                    // The ordinal comparer makes URN keys case-sensitive and culture-independent.
                    entity.Permissions = new Dictionary<string, string>(StringComparer.Ordinal);

                    var retrieverEngine = new MaintainableRefRetrieverEngine(this._db, new MappingStoreRetrievalManager(this._db));
                    foreach (var keyValuePair in retrieverEngine.RetrievesUrnMapForUser(SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Dataflow), entity.GetEntityId()))
                    {
                        // A dataflow URN already present is skipped rather than added twice.
                        if (!entity.Permissions.ContainsKey(keyValuePair.Value))
                        {
                            entity.Permissions.Add(keyValuePair.Value, "read_write");
                        }
                    }

                    // Categories are added with Add, which throws ArgumentException if the URN is
                    // already a key.
                    foreach (var keyValuePair in retrieverEngine.RetrievesUrnMapForUser(SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Category), entity.GetEntityId()))
                    {
                        entity.Permissions.Add(keyValuePair.Value, "read_write");
                    }
                }

                return;
            }

            // One result set serves every entity; rows are matched back by comparing ENTITYID as a
            // string with EntityId.
            IList<dynamic> entityAndDataflowList = GetPermissions(entities);
            foreach (var entity in entities)
            {
                entity.Permissions = new Dictionary<string, string>(StringComparer.Ordinal);
                // Left joins yield rows with no dataflow when an entity only has categories; those
                // rows are skipped here.
                foreach (var row in entityAndDataflowList.Where(item => item.ENTITYID.ToString() == entity.EntityId && item.DATAFLOWID != null))
                {
                    var keyValuePair = this.CreatePermissionForDataflow(row);
                    if (!entity.Permissions.ContainsKey(keyValuePair.Key))
                    {
                        entity.Permissions.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                // Joining both link tables gives one row per dataflow and category pair, so
                // category ids repeat. For example, 2 dataflows and 1 category produce 2 rows with
                // the same CATEGORYID, and Distinct leaves one. Null ids from entities without
                // categories are dropped.
                foreach (var categoryId in entityAndDataflowList.Where(item => item.ENTITYID.ToString() == entity.EntityId).Select(item => item.CATEGORYID).Distinct().Where(id => id != null))
                {
                    entity.Permissions.Add(this._categoryUrnMap[categoryId], "read_write");
                }
            }
        }

        private List<dynamic> GetPermissions<TPermissionEntity>(List<TPermissionEntity> entities)
            where TPermissionEntity : class, IPermissionEntity
        {
            // Buffer of 1000 ids reused as the IN-list parameter for each batch.
            var chunks = new long[1000];
            long[] ids = entities.Select(entity => entity.GetEntityId()).ToArray();

            // The database supplies the provider-specific parameter name; Dapper expands the array
            // bound to it into the IN list.
            string parameterName = this._db.BuildParameterName("currentParameters");

            PermissionsDatabaseDetails permissionDetails = GetPermissionsDatabaseDetails(entities);

            // PARENT is the alias set in EntityTable. ARTEFACT is joined on the dataflow id to
            // supply its id, version parts and agency for the URN.
            string sql =
                $"Select {permissionDetails.EntityIdColumn},DD.DF_ID as DATAFLOWID,CD.CAT_ID as CATEGORYID,A.ID,A.VERSION1,A.VERSION2,A.VERSION3,A.AGENCY from {permissionDetails.EntityTable} Left outer JOIN {permissionDetails.DataflowTable} DD ON PARENT.{permissionDetails.ForeignKey} = DD.{permissionDetails.ForeignKey} Left outer JOIN {permissionDetails.CategoryTable} CD ON PARENT.{permissionDetails.ForeignKey} = CD.{permissionDetails.ForeignKey} Left outer JOIN ARTEFACT A ON A.ART_ID = DD.DF_ID where PARENT.{permissionDetails.ForeignKey} IN {parameterName}";

            int idx = 0;
            List<dynamic> list = new List<dynamic>();
            while (idx < ids.Length)
            {
                // Batch size is the smaller of 1000 and the ids left. For example, 2500 ids give
                // batches of 1000, 1000 and 500.
                var min = Math.Min(chunks.Length, ids.Length - idx);
                // Copies the next batch to the front of the buffer before the query runs.
                Array.Copy(ids, idx, chunks, 0, min);
                idx += min;
                list.AddRange(this._db.Query(sql, new { currentParameters = chunks }));
            }

            return list;
        }

        private PermissionsDatabaseDetails GetPermissionsDatabaseDetails<TPermissionEntity>(List<TPermissionEntity> entities)
            where TPermissionEntity : class, IPermissionEntity
        {
            // The first entity alone chooses the table set, matching the branch choice in
            // UpdatePermissions.
            var first = entities.First();
            switch (first.TypeOfEntity)
            {
                case EntityType.DatasetEntity:
                    return new PermissionsDatabaseDetails
                    {
                        DataflowTable = "DATAFLOW_DATASET",
                        CategoryTable = "CATEGORY_DATASET",
                        ForeignKey = "DS_ID",
                        EntityIdColumn = "PARENT.DS_ID as ENTITYID",
                        EntityTable = "DATASET PARENT"
                    };
                case EntityType.MsDbDataProvider:
                    return new PermissionsDatabaseDetails
                    {
                        DataflowTable = "DATAFLOW_DB_CONNECTION",
                        CategoryTable = "CATEGORY_DB_CONNECTION",
                        ForeignKey = "CONNECTION_ID",
                        EntityIdColumn = "PARENT.CONNECTION_ID as ENTITYID",
                        EntityTable = "DB_CONNECTION PARENT"
                    };
                case EntityType.User:
                    return new PermissionsDatabaseDetails
                    {
                        DataflowTable = "DATAFLOW_USER",
                        CategoryTable = "CATEGORY_USER",
                        ForeignKey = "USER_ID",
                        EntityIdColumn = "PARENT.USER_ID as ENTITYID",
                        EntityTable = "MA_USER PARENT"
                    };
                // Any other entity type throws NotImplementedException.
                default:
                    throw new NotImplementedException($"type of {first.TypeOfEntity} not implemented");
            }
        }

        private KeyValuePair<string, string> CreatePermissionForDataflow(dynamic row)
        {
            // Builds the dataflow URN for one query row.
            string separator = ".";
            var objectsToJoin = new dynamic[] { row.VERSION1, row.VERSION2, row.VERSION3 };
            // Null version parts are left out. For example, VERSION1 = 1, VERSION2 = 0 and
            // VERSION3 null give "1.0".
            var aggregateId = string.Join(separator, objectsToJoin.Where(l => l != null).Select(l => l.ToString(CultureInfo.InvariantCulture)));

            // GenerateUrn combines agency, id and the joined version into the dataflow URN.
            var urn = SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Dataflow).GenerateUrn(row.AGENCY, row.ID, aggregateId).ToString();

            return new KeyValuePair<string, string>(urn, "read_write");
        }
    }
}
