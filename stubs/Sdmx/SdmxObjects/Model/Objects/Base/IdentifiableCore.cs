// Stand-in for the outside SDMX object model (Org.Sdmxsource): an immutable structure with an id and a URN.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

    public abstract class IdentifiableCore : AnnotableCore, IIdentifiableObject
    {
        protected IdentifiableCore(AnnotableMutableCore mutable, string id, SdmxStructureEnumType structureType, IIdentifiableObject parent)
            : base(mutable)
        {
            this.StructureType = SdmxStructureType.GetFromEnum(structureType);
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new SdmxSemmanticException(this.StructureType + " without an id");
            }

            this.Id = id;
            this.IdentifiableParent = parent;
        }

        public string Id { get; }

        public SdmxStructureType StructureType { get; }

        public IIdentifiableObject IdentifiableParent { get; }

        public virtual IMaintainableObject MaintainableParent
        {
            get
            {
                return this.IdentifiableParent.MaintainableParent;
            }
        }

        public Uri Urn
        {
            get
            {
                return this.AsReference.TargetUrn;
            }
        }

        public IStructureReference AsReference
        {
            get
            {
                var ids = new List<string>();
                for (IIdentifiableObject current = this; current.IdentifiableParent != null; current = current.IdentifiableParent)
                {
                    ids.Insert(0, current.Id);
                }

                var maintainable = this.MaintainableParent;
                return new StructureReferenceImpl(maintainable.AgencyId, maintainable.Id, maintainable.Version, this.StructureType.EnumType, ids.ToArray());
            }
        }
    }
}
