// Stand-in for the outside SDMX object model (Org.Sdmxsource): how much of each structure a query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum StructureQueryDetailEnumType
    {
        AllStubs,
        ReferencedStubs,
        Full
    }

    public sealed class StructureQueryDetail
    {
        private StructureQueryDetail(StructureQueryDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        public StructureQueryDetailEnumType EnumType { get; }

        public static StructureQueryDetail GetFromEnum(StructureQueryDetailEnumType enumType)
        {
            return new StructureQueryDetail(enumType);
        }
    }
}
