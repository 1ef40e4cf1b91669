// Stand-in for the outside SDMX object model (Org.Sdmxsource): how much of each structure a query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The values of <see cref="StructureQueryDetail"/>.</summary>
    public enum StructureQueryDetailEnumType
    {
        Null = 0,
        AllStubs,
        ReferencedStubs,
        Full
    }

    /// <summary>How much of each structure a query returns.</summary>
    public sealed class StructureQueryDetail
    {
        private StructureQueryDetail(StructureQueryDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>Gets the enum value.</summary>
        public StructureQueryDetailEnumType EnumType { get; }

        /// <summary>Gets the instance of <paramref name="enumType"/>.</summary>
        /// <param name="enumType">The enum value.</param>
        /// <returns>The instance.</returns>
        public static StructureQueryDetail GetFromEnum(StructureQueryDetailEnumType enumType)
        {
            return new StructureQueryDetail(enumType);
        }
    }
}
