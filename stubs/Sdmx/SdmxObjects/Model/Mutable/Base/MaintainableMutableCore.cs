// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;

    public abstract class MaintainableMutableCore : NameableMutableCore, IMaintainableMutableObject
    {
        protected MaintainableMutableCore(SdmxStructureEnumType structureType)
        {
            this.StructureType = SdmxStructureType.GetFromEnum(structureType);
        }

        public SdmxStructureType StructureType { get; }

        public string AgencyId { get; set; }

        public string Version { get; set; }

        public TertiaryBool FinalStructure { get; set; } = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.Unset);

        public bool Stub { get; set; }

        public Uri StructureURL { get; set; }

        public Uri Urn
        {
            get
            {
                return this.StructureType.GenerateUrn(this.AgencyId, this.Id, this.Version ?? "1.0");
            }
        }

        public abstract IMaintainableObject ImmutableInstance { get; }
    }
}
