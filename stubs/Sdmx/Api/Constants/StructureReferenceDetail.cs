// Stand-in for the outside SDMX object model (Org.Sdmxsource): which referenced structures a query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The values of <see cref="StructureReferenceDetail"/>.</summary>
    public enum StructureReferenceDetailEnumType
    {
        Null = 0,
        None,
        Parents,
        ParentsSiblings,
        Children,
        Descendants,
        All,
        Specific
    }

    /// <summary>Which referenced structures a query returns.</summary>
    public sealed class StructureReferenceDetail
    {
        private StructureReferenceDetail(StructureReferenceDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>Gets the enum value.</summary>
        public StructureReferenceDetailEnumType EnumType { get; }

        /// <summary>Gets the instance of <paramref name="enumType"/>.</summary>
        /// <param name="enumType">The enum value.</param>
        /// <returns>The instance.</returns>
        public static StructureReferenceDetail GetFromEnum(StructureReferenceDetailEnumType enumType)
        {
            return new StructureReferenceDetail(enumType);
        }
    }
}
