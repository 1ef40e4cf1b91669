// Stand-in for the outside SDMX object model (Org.Sdmxsource): a text condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex
{
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>A condition on a text: an operator, a value and an optional language.</summary>
    public interface IComplexTextReference
    {
        /// <summary>Gets the language, or null for any.</summary>
        string Language { get; }

        /// <summary>Gets the operator.</summary>
        TextSearch Operator { get; }

        /// <summary>Gets the value searched for.</summary>
        string SearchParameter { get; }

        /// <summary>Returns true when <paramref name="text"/> meets the condition.</summary>
        /// <param name="text">The text.</param>
        /// <returns>True on a match.</returns>
        bool IsMatch(string text);
    }
}
