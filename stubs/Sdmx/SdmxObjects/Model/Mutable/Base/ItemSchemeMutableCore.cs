// Stand-in for the outside SDMX object model (Org.Sdmxsource): an item scheme under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    public abstract class ItemSchemeMutableCore<TItem> : MaintainableMutableCore
        where TItem : NameableMutableCore, new()
    {
        protected ItemSchemeMutableCore(SdmxStructureEnumType structureType)
            : base(structureType)
        {
        }

        public IList<TItem> Items { get; } = new List<TItem>();

        public TItem CreateItem(string id, string name)
        {
            var item = new TItem { Id = id };
            item.AddName("en", name);
            this.Items.Add(item);
            return item;
        }
    }
}
