// Stand-in for the outside SDMX object model (Org.Sdmxsource): a category scheme and its categories.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.CategoryScheme
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.CategoryScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    public class CategoryCore : NameableCore, ICategoryObject
    {
        public CategoryCore(CategoryMutableCore mutable, IIdentifiableObject parent)
            : base(mutable, SdmxStructureEnumType.Category, parent)
        {
            this.Items = mutable.Items.Select(i => (ICategoryObject)new CategoryCore(i, this)).ToList();
        }

        public IList<ICategoryObject> Items { get; }
    }

    public class CategorySchemeCore : MaintainableCore, ICategorySchemeObject
    {
        public CategorySchemeCore(CategorySchemeMutableCore mutable)
            : base(mutable)
        {
            this.Items = mutable.Items.Select(i => (ICategoryObject)new CategoryCore(i, this)).ToList();
        }

        public IList<ICategoryObject> Items { get; }
    }
}
