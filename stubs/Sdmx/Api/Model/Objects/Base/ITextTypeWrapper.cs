// Stand-in for the outside SDMX object model (Org.Sdmxsource): a localised text.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    /// <summary>A text in one language.</summary>
    public interface ITextTypeWrapper
    {
        /// <summary>Gets the language code.</summary>
        string Locale { get; }

        /// <summary>Gets the text.</summary>
        string Value { get; }
    }
}
