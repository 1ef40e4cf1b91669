// Stand-in for the outside SDMX object model (Org.Sdmxsource): a localised text.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public class TextTypeWrapperImpl : ITextTypeWrapper
    {
        public TextTypeWrapperImpl(string locale, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // Empty values throw ArgumentException here; the library throws
                // SdmxSemmanticException instead.
                throw new ArgumentException("A text type needs a value", nameof(value));
            }

            this.Locale = string.IsNullOrWhiteSpace(locale) ? "en" : locale;
            this.Value = value;
        }

        public string Locale { get; }

        public string Value { get; }

        public override string ToString()
        {
            return this.Locale + ":" + this.Value;
        }
    }
}
