// Stand-in for the outside SDMX object model (Org.Sdmxsource): a sender or receiver of a message header.
namespace Org.Sdmxsource.Sdmx.Api.Model.Header
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A party of a message header.</summary>
    public interface IParty
    {
        /// <summary>Gets the id.</summary>
        string Id { get; }

        /// <summary>Gets the names.</summary>
        IList<ITextTypeWrapper> Name { get; }

        /// <summary>Gets the contacts.</summary>
        IList<IContact> Contacts { get; }

        /// <summary>Gets the time zone, or null.</summary>
        string TimeZone { get; }
    }
}
