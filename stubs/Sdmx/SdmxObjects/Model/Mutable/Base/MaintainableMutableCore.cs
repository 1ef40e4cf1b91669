// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;

    /// <summary>A maintainable under construction.</summary>
    public abstract class MaintainableMutableCore : NameableMutableCore, IMaintainableMutableObject
    {
        /// <summary>Initializes a new instance of the <see cref="MaintainableMutableCore"/> class.</summary>
        /// <param name="structureType">The kind of structure.</param>
        protected MaintainableMutableCore(SdmxStructureEnumType structureType)
        {
            this.StructureType = SdmxStructureType.GetFromEnum(structureType);
        }

        /// <inheritdoc />
        public SdmxStructureType StructureType { get; }

        /// <inheritdoc />
        public string AgencyId { get; set; }

        /// <inheritdoc />
        public string Version { get; set; }

        /// <inheritdoc />
        public TertiaryBool FinalStructure { get; set; } = TertiaryBool.GetFromEnum(TertiaryBoolEnumType.Unset);

        /// <inheritdoc />
        public bool Stub { get; set; }

        /// <inheritdoc />
        public Uri StructureURL { get; set; }

        /// <summary>Gets the URN from the current agency, id and version.</summary>
        public Uri Urn
        {
            get
            {
                return this.StructureType.GenerateUrn(this.AgencyId, this.Id, this.Version ?? "1.0");
            }
        }

        /// <inheritdoc />
        public abstract IMaintainableObject ImmutableInstance { get; }
    }
}
