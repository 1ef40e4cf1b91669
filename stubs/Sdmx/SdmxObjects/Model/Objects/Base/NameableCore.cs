// Stand-in for the outside SDMX object model (Org.Sdmxsource): an immutable structure with names.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    public abstract class NameableCore : IdentifiableCore, INameableObject
    {
        protected NameableCore(NameableMutableCore mutable, SdmxStructureEnumType structureType, IIdentifiableObject parent)
            : base(mutable, mutable.Id, structureType, parent)
        {
            this.Names = mutable.Names.ToList();
        }

        public IList<ITextTypeWrapper> Names { get; }

        public string Name
        {
            get
            {
                return (this.Names.FirstOrDefault(n => n.Locale == "en") ?? this.Names.FirstOrDefault())?.Value;
            }
        }
    }
}
