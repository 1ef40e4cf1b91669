// Stand-in for the outside SDMX object model (Org.Sdmxsource): which referenced structures a query returns.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum StructureReferenceDetailEnumType
    {
        Null = 0,
        None,
        Children,
        Descendants
    }

    public sealed class StructureReferenceDetail
    {
        private StructureReferenceDetail(StructureReferenceDetailEnumType enumType)
        {
            this.EnumType = enumType;
        }

        public StructureReferenceDetailEnumType EnumType { get; }

        public static StructureReferenceDetail GetFromEnum(StructureReferenceDetailEnumType enumType)
        {
            return new StructureReferenceDetail(enumType);
        }
    }
}
