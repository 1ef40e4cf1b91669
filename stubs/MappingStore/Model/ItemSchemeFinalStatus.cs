// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the stored items of an item scheme.
namespace Ralralor.Sri.MappingStore.Store.Model
{
    using System.Collections.Generic;

    /// <summary>The items of a stored item scheme by id; empty when the scheme is not in the store.</summary>
    public class ItemSchemeFinalStatus
    {
        /// <summary>Initializes a new instance of the <see cref="ItemSchemeFinalStatus"/> class.</summary>
        public ItemSchemeFinalStatus(IDictionary<string, ItemStatus> itemIdMap)
        {
            this.ItemIdMap = itemIdMap;
        }

        /// <summary>Gets the items by id.</summary>
        public IDictionary<string, ItemStatus> ItemIdMap { get; }
    }

    /// <summary>A stored item.</summary>
    public class ItemStatus
    {
        /// <summary>Initializes a new instance of the <see cref="ItemStatus"/> class.</summary>
        public ItemStatus(long sysId)
        {
            this.SysID = sysId;
        }

        /// <summary>Gets the primary key (ITEM.ITEM_ID).</summary>
        public long SysID { get; }
    }
}
