// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the stored items of an item scheme.
namespace Ralralor.Sri.MappingStore.Store.Model
{
    using System.Collections.Generic;

    public class ItemSchemeFinalStatus
    {
        public ItemSchemeFinalStatus(IDictionary<string, ItemStatus> itemIdMap)
        {
            this.ItemIdMap = itemIdMap;
        }

        public IDictionary<string, ItemStatus> ItemIdMap { get; }
    }

    public class ItemStatus
    {
        public ItemStatus(long sysId)
        {
            this.SysID = sysId;
        }

        public long SysID { get; }
    }
}
