// Stand-in for the outside SDMX object model (Org.Sdmxsource): a localised text.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A text in one language.</summary>
    public class TextTypeWrapperImpl : ITextTypeWrapper
    {
        /// <summary>Initializes a new instance of the <see cref="TextTypeWrapperImpl"/> class.</summary>
        /// <param name="locale">The language code; null or empty means "en".</param>
        /// <param name="value">The text.</param>
        public TextTypeWrapperImpl(string locale, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("A text type needs a value", nameof(value));
            }

            this.Locale = string.IsNullOrWhiteSpace(locale) ? "en" : locale;
            this.Value = value;
        }

        /// <inheritdoc />
        public string Locale { get; }

        /// <inheritdoc />
        public string Value { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Locale + ":" + this.Value;
        }
    }
}
