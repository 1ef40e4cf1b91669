// Stand-in for the outside SDMX object model (Org.Sdmxsource): a category scheme under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.CategoryScheme
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.CategoryScheme;

    public class CategoryMutableCore : NameableMutableCore
    {
        public IList<CategoryMutableCore> Items { get; } = new List<CategoryMutableCore>();
    }

    public class CategorySchemeMutableCore : ItemSchemeMutableCore<CategoryMutableCore>
    {
        public CategorySchemeMutableCore()
            : base(SdmxStructureEnumType.CategoryScheme)
        {
        }

        public override ICategorySchemeObject ImmutableInstance
        {
            get
            {
                return new CategorySchemeCore(this);
            }
        }
    }
}
