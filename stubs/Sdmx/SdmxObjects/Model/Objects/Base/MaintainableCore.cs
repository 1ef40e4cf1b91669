// Stand-in for the outside SDMX object model (Org.Sdmxsource): an immutable maintainable structure.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    public abstract class MaintainableCore : NameableCore, IMaintainableObject
    {
        protected MaintainableCore(MaintainableMutableCore mutable)
            : base(mutable, mutable.StructureType.EnumType, null)
        {
            if (string.IsNullOrWhiteSpace(mutable.AgencyId))
            {
                throw new SdmxSemmanticException(mutable.StructureType + " " + mutable.Id + " without an agency");
            }

            this.AgencyId = mutable.AgencyId;
            this.Version = string.IsNullOrWhiteSpace(mutable.Version) ? "1.0" : mutable.Version;
            this.IsFinal = mutable.FinalStructure;
            this.Stub = mutable.Stub;
        }

        public string AgencyId { get; }

        public string Version { get; }

        public TertiaryBool IsFinal { get; }

        public bool Stub { get; }

        public override IMaintainableObject MaintainableParent
        {
            get
            {
                return this;
            }
        }

        public virtual IList<ICrossReference> CrossReferences
        {
            get
            {
                return new List<ICrossReference>();
            }
        }

        public override string ToString()
        {
            return this.Urn.ToString();
        }
    }
}
