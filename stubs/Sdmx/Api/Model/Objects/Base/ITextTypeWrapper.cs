// Stand-in for the outside SDMX object model (Org.Sdmxsource): a localised text.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    public interface ITextTypeWrapper
    {
        string Locale { get; }

        string Value { get; }
    }
}
