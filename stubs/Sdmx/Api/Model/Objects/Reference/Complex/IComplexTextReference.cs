// Stand-in for the outside SDMX object model (Org.Sdmxsource): a text condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex
{
    using Org.Sdmxsource.Sdmx.Api.Constants;

    public interface IComplexTextReference
    {
        string Language { get; }

        TextSearch Operator { get; }

        string SearchParameter { get; }

        bool IsMatch(string text);
    }
}
