// Stand-in for the outside SDMX object model (Org.Sdmxsource): a version condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    public class ComplexVersionReferenceCore
    {
        public ComplexVersionReferenceCore(TertiaryBool returnLatest, string version, DateTime? validFrom, DateTime? validTo)
        {
            this.ReturnLatest = returnLatest ?? TertiaryBool.GetFromEnum(TertiaryBoolEnumType.Unset);
            this.Version = version;
            this.ValidFrom = validFrom;
            this.ValidTo = validTo;
        }

        public TertiaryBool ReturnLatest { get; }

        public string Version { get; }

        public DateTime? ValidFrom { get; }

        public DateTime? ValidTo { get; }
    }
}
