// Stand-in for the outside SDMX object model (Org.Sdmxsource): a sender or receiver of a message header.
namespace Org.Sdmxsource.Sdmx.Api.Model.Header
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public interface IParty
    {
        string Id { get; }

        IList<ITextTypeWrapper> Name { get; }

        IList<IContact> Contacts { get; }

        string TimeZone { get; }
    }
}
