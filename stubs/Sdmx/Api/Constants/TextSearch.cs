// Stand-in for the outside SDMX object model (Org.Sdmxsource): the operators of a text search.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum TextSearchEnumType
    {
        Equal,
        NotEqual,
        Contains,
        StartsWith,
        EndsWith
    }

    public sealed class TextSearch
    {
        private TextSearch(TextSearchEnumType enumType)
        {
            this.EnumType = enumType;
        }

        public TextSearchEnumType EnumType { get; }

        public static TextSearch GetFromEnum(TextSearchEnumType enumType)
        {
            return new TextSearch(enumType);
        }
    }
}
