// Stand-in for the outside SDMX object model (Org.Sdmxsource): how much of each structure a complex query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The values of <see cref="ComplexStructureQueryDetail"/>.</summary>
    public enum ComplexStructureQueryDetailEnumType
    {
        Null = 0,
        Stub,
        CompleteStub,
        Full
    }

    /// <summary>How much of each structure a complex query returns.</summary>
    public sealed class ComplexStructureQueryDetail
    {
        private ComplexStructureQueryDetail(ComplexStructureQueryDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>Gets the enum value.</summary>
        public ComplexStructureQueryDetailEnumType EnumType { get; }

        /// <summary>Gets the instance of <paramref name="enumType"/>.</summary>
        /// <param name="enumType">The enum value.</param>
        /// <returns>The instance.</returns>
        public static ComplexStructureQueryDetail GetFromEnum(ComplexStructureQueryDetailEnumType enumType)
        {
            return new ComplexStructureQueryDetail(enumType);
        }
    }
}
