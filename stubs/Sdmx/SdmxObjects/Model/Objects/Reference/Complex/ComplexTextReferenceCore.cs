// Stand-in for the outside SDMX object model (Org.Sdmxsource): a text condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    public class ComplexTextReferenceCore : IComplexTextReference
    {
        public ComplexTextReferenceCore(string language, TextSearch textSearch, string searchParameter)
        {
            this.Language = language;
            this.Operator = textSearch ?? TextSearch.GetFromEnum(TextSearchEnumType.Equal);
            this.SearchParameter = searchParameter;
        }

        public string Language { get; }

        public TextSearch Operator { get; }

        public string SearchParameter { get; }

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
