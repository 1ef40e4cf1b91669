// Stand-in for the outside SDMX object model (Org.Sdmxsource): the operators of a text search.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The values of <see cref="TextSearch"/>.</summary>
    public enum TextSearchEnumType
    {
        Null = 0,
        Equal,
        NotEqual,
        Contains,
        StartsWith,
        EndsWith
    }

    /// <summary>The operator of a text search.</summary>
    public sealed class TextSearch
    {
        private TextSearch(TextSearchEnumType enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>Gets the enum value.</summary>
        public TextSearchEnumType EnumType { get; }

        /// <summary>Gets the instance of <paramref name="enumType"/>.</summary>
        /// <param name="enumType">The enum value.</param>
        /// <returns>The instance.</returns>
        public static TextSearch GetFromEnum(TextSearchEnumType enumType)
        {
            return new TextSearch(enumType);
        }
    }
}
