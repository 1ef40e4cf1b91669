// Stand-in for the outside SDMX object model (Org.Sdmxsource): how much of each structure a complex query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum ComplexStructureQueryDetailEnumType
    {
        Stub,
        CompleteStub,
        Full
    }

    public sealed class ComplexStructureQueryDetail
    {
        private ComplexStructureQueryDetail(ComplexStructureQueryDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        public ComplexStructureQueryDetailEnumType EnumType { get; }

        public static ComplexStructureQueryDetail GetFromEnum(ComplexStructureQueryDetailEnumType enumType)
        {
            return new ComplexStructureQueryDetail(enumType);
        }
    }
}
