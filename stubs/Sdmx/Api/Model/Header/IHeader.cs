// Stand-in for the outside SDMX object model (Org.Sdmxsource): a message header.
namespace Org.Sdmxsource.Sdmx.Api.Model.Header
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public interface IHeader
    {
        string Id { get; }

        IList<ITextTypeWrapper> Name { get; }

        IList<ITextTypeWrapper> Source { get; }

        bool Test { get; }

        IParty Sender { get; }

        IList<IParty> Receiver { get; }

        string GetAdditionalAttribtue(string headerField);
    }
}
