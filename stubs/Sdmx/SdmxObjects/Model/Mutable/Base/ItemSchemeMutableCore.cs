// Stand-in for the outside SDMX object model (Org.Sdmxsource): an item scheme under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>An item scheme under construction.</summary>
    /// <typeparam name="TItem">The item type.</typeparam>
    public abstract class ItemSchemeMutableCore<TItem> : MaintainableMutableCore
        where TItem : NameableMutableCore, new()
    {
        /// <summary>Initializes a new instance of the <see cref="ItemSchemeMutableCore{TItem}"/> class.</summary>
        /// <param name="structureType">The kind of structure.</param>
        protected ItemSchemeMutableCore(SdmxStructureEnumType structureType)
            : base(structureType)
        {
        }

        /// <summary>Gets the items.</summary>
        public IList<TItem> Items { get; } = new List<TItem>();

        /// <summary>Adds an item with an English name.</summary>
        /// <param name="id">The item id.</param>
        /// <param name="name">The name.</param>
        /// <returns>The new item.</returns>
        public TItem CreateItem(string id, string name)
        {
            var item = new TItem { Id = id };
            item.AddName("en", name);
            this.Items.Add(item);
            return item;
        }
    }
}
