// Stand-in for the outside SDMX object model (Org.Sdmxsource): an immutable structure with names.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    /// <summary>An immutable structure with localised names.</summary>
    public abstract class NameableCore : IdentifiableCore, INameableObject
    {
        /// <summary>Initializes a new instance of the <see cref="NameableCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="structureType">The kind of structure.</param>
        /// <param name="parent">The identifiable holding this one, null for a maintainable.</param>
        protected NameableCore(NameableMutableCore mutable, SdmxStructureEnumType structureType, IIdentifiableObject parent)
            : base(mutable, mutable.Id, structureType, parent)
        {
            this.Names = mutable.Names.ToList();
        }

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Names { get; }

        /// <inheritdoc />
        public string Name
        {
            get
            {
                return (this.Names.FirstOrDefault(n => n.Locale == "en") ?? this.Names.FirstOrDefault())?.Value;
            }
        }
    }
}
