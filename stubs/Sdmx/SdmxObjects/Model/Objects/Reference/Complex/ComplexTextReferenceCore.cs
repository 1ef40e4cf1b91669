// Stand-in for the outside SDMX object model (Org.Sdmxsource): a text condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    /// <summary>A condition on a text.</summary>
    public class ComplexTextReferenceCore : IComplexTextReference
    {
        /// <summary>Initializes a new instance of the <see cref="ComplexTextReferenceCore"/> class.</summary>
        /// <param name="language">The language, or null for any.</param>
        /// <param name="textSearch">The operator; null means equal.</param>
        /// <param name="searchParameter">The value searched for.</param>
        public ComplexTextReferenceCore(string language, TextSearch textSearch, string searchParameter)
        {
            this.Language = language;
            this.Operator = textSearch ?? TextSearch.GetFromEnum(TextSearchEnumType.Equal);
            this.SearchParameter = searchParameter;
        }

        /// <inheritdoc />
        public string Language { get; }

        /// <inheritdoc />
        public TextSearch Operator { get; }

        /// <inheritdoc />
        public string SearchParameter { get; }

        /// <inheritdoc />
        public bool IsMatch(string text)
        {
            text = text ?? string.Empty;
            var value = this.SearchParameter ?? string.Empty;
            switch (this.Operator.EnumType)
            {
                case TextSearchEnumType.NotEqual:
                    return !string.Equals(text, value, StringComparison.Ordinal);
                case TextSearchEnumType.Contains:
                    return text.Contains(value, StringComparison.Ordinal);
                case TextSearchEnumType.StartsWith:
                    return text.StartsWith(value, StringComparison.Ordinal);
                case TextSearchEnumType.EndsWith:
                    return text.EndsWith(value, StringComparison.Ordinal);
                default:
                    return string.Equals(text, value, StringComparison.Ordinal);
            }
        }
    }
}
