// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the stored items and components of structures.
namespace Ralralor.Sri.MappingStore.Store.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Ralralor.Sri.MappingStore.Store.Model;
    using Ralralor.Sri.MappingStoreRetrieval.Helper;

    public class StructureCache
    {
        private readonly Dictionary<Uri, ItemSchemeFinalStatus> _structures = new Dictionary<Uri, ItemSchemeFinalStatus>();

        public static IDictionary<string, long> GetComponentMapIds(DbTransactionState state, IStructureReference reference)
        {
            var database = state.Database;
            long dsdId = ArtefactSql.FindId(database, reference, reference.MaintainableStructureType.EnumType);
            if (reference.MaintainableStructureType.EnumType == SdmxStructureEnumType.Dataflow)
            {
                dsdId = database.Query<long>("SELECT DSD_ID FROM DATAFLOW WHERE DF_ID = @dsdId", new { dsdId }).DefaultIfEmpty(-1).First();
            }

            return database.Query<IdRow>("SELECT ID AS Id, COMP_ID AS SysId FROM COMPONENT WHERE DSD_ID = @dsdId", new { dsdId }).ToDictionary(r => r.Id, r => r.SysId);
        }

        public ItemSchemeFinalStatus GetStructure(DbTransactionState state, IStructureReference reference)
        {
            ItemSchemeFinalStatus structure;
            if (!this._structures.TryGetValue(reference.MaintainableUrn, out structure))
            {
                var schemeType = reference.MaintainableStructureType.EnumType;
                long artId = ArtefactSql.FindId(state.Database, reference, schemeType);
                var table = ArtefactSql.ItemTable(schemeType) ?? throw new NotSupportedException(schemeType + " has no items");
                var items = state.Database.Query<IdRow>(string.Format("SELECT I.ID AS Id, I.ITEM_ID AS SysId FROM ITEM I INNER JOIN {0} T ON T.{1} = I.ITEM_ID WHERE T.{2} = @artId", table[0], table[1], table[2]), new { artId });
                structure = new ItemSchemeFinalStatus(items.ToDictionary(r => r.Id, r => new ItemStatus(r.SysId), StringComparer.Ordinal));
                this._structures[reference.MaintainableUrn] = structure;
            }

            return structure;
        }

        private class IdRow
        {
            public string Id { get; set; }

            public long SysId { get; set; }
        }
    }
}
