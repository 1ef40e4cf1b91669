// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): looking up stored artefacts and items by key.
namespace Ralralor.Sri.MappingStore.Store.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
    using Ralralor.Sri.MappingStoreRetrieval.Helper;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public class MaintainableRefRetrieverEngine
    {
        public MaintainableRefRetrieverEngine(Database database, MappingStoreRetrievalManager retrievalManager)
        {
            this.Database = database;
        }

        internal Database Database { get; }

        public long Retrieve(IStructureReference reference)
        {
            return ArtefactSql.FindId(this.Database, reference, reference.MaintainableStructureType.EnumType);
        }

        public IMaintainableRefObject Retrieve(long primaryKey)
        {
            return this.Database.Query<MaintainableRefObjectImpl>("SELECT AGENCY AS AgencyId, ID AS MaintainableId, VERSION AS Version FROM ARTEFACT_VIEW WHERE ART_ID = @primaryKey", new { primaryKey }).FirstOrDefault();
        }

        public IDictionary<long, string> RetrievesUrnMap(SdmxStructureType structureType)
        {
            string sql;
            if (structureType.IsMaintainable)
            {
                sql = "SELECT A.ART_ID AS ItemId, NULL AS ParentId, NULL AS Id, A.AGENCY AS Agency, A.ID AS SchemeId, A.VERSION AS Version FROM ARTEFACT_VIEW A WHERE A.ARTEFACT_TYPE = @type";
            }
            else
            {
                var table = ArtefactSql.ItemTable(structureType.MaintainableStructureType.EnumType) ?? throw new NotSupportedException("No stored " + structureType);
                sql = string.Format(
                    "SELECT T.{1} AS ItemId, {3} AS ParentId, I.ID AS Id, A.AGENCY AS Agency, A.ID AS SchemeId, A.VERSION AS Version FROM {0} T INNER JOIN ITEM I ON I.ITEM_ID = T.{1} INNER JOIN ARTEFACT_VIEW A ON A.ART_ID = T.{2}",
                    table[0],
                    table[1],
                    table[2],
                    table[0] == "CATEGORY" ? "T.PARENT_CAT_ID" : "NULL");
            }

            var rows = this.Database.Query<UrnRow>(sql, new { type = structureType.EnumType.ToString() }).ToDictionary(r => r.ItemId);
            return rows.Values.ToDictionary(r => r.ItemId, r => structureType.GenerateUrn(r.Agency, r.SchemeId, r.Version, Path(rows, r).ToArray()).ToString());
        }

        private static List<string> Path(IDictionary<long, UrnRow> rows, UrnRow row)
        {
            UrnRow parent;
            var path = row.ParentId.HasValue && rows.TryGetValue(row.ParentId.Value, out parent) ? Path(rows, parent) : new List<string>();
            path.Add(row.Id);
            return path;
        }

        private class UrnRow
        {
            public long ItemId { get; set; }

            public long? ParentId { get; set; }

            public string Id { get; set; }

            public string Agency { get; set; }

            public string SchemeId { get; set; }

            public string Version { get; set; }
        }
    }
}
