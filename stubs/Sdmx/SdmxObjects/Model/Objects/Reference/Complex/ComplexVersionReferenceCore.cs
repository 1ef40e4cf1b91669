// Stand-in for the outside SDMX object model (Org.Sdmxsource): a version condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>A condition on the version: an exact version, or the latest one.</summary>
    public class ComplexVersionReferenceCore
    {
        /// <summary>Initializes a new instance of the <see cref="ComplexVersionReferenceCore"/> class.</summary>
        /// <param name="returnLatest">Whether only the latest version is wanted.</param>
        /// <param name="version">The version, or null for any.</param>
        /// <param name="validFrom">The start of validity, or null.</param>
        /// <param name="validTo">The end of validity, or null.</param>
        public ComplexVersionReferenceCore(TertiaryBool returnLatest, string version, DateTime? validFrom, DateTime? validTo)
        {
            this.ReturnLatest = returnLatest ?? TertiaryBool.GetFromEnum(TertiaryBoolEnumType.Unset);
            this.Version = version;
            this.ValidFrom = validFrom;
            this.ValidTo = validTo;
        }

        /// <summary>Gets whether only the latest version is wanted.</summary>
        public TertiaryBool ReturnLatest { get; }

        /// <summary>Gets the version, or null for any.</summary>
        public string Version { get; }

        /// <summary>Gets the start of validity, or null.</summary>
        public DateTime? ValidFrom { get; }

        /// <summary>Gets the end of validity, or null.</summary>
        public DateTime? ValidTo { get; }
    }
}
