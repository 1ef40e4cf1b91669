// Stand-in for the outside SDMX object model (Org.Sdmxsource): a message header.
namespace Org.Sdmxsource.Sdmx.Api.Model.Header
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>The header of an SDMX message.</summary>
    public interface IHeader
    {
        /// <summary>Gets the id.</summary>
        string Id { get; }

        /// <summary>Gets the transmission names.</summary>
        IList<ITextTypeWrapper> Name { get; }

        /// <summary>Gets the sources.</summary>
        IList<ITextTypeWrapper> Source { get; }

        /// <summary>Gets a value indicating whether the message is a test.</summary>
        bool Test { get; }

        /// <summary>Gets the sender.</summary>
        IParty Sender { get; }

        /// <summary>Gets the receivers.</summary>
        IList<IParty> Receiver { get; }

        /// <summary>Gets the additional attribute under <paramref name="headerField"/>, or null.</summary>
        /// <param name="headerField">The field name, e.g. DataSetAgency.</param>
        /// <returns>The value or null.</returns>
        string GetAdditionalAttribtue(string headerField);
    }
}
