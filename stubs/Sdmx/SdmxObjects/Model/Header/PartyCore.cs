// Stand-in for the outside SDMX object model (Org.Sdmxsource): a sender or receiver of a message header.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A party of a message header.</summary>
    public class PartyCore : IParty
    {
        /// <summary>Initializes a new instance of the <see cref="PartyCore"/> class.</summary>
        /// <param name="name">The names, may be null.</param>
        /// <param name="id">The id.</param>
        /// <param name="contacts">The contacts, may be null.</param>
        /// <param name="timeZone">The time zone, may be null.</param>
        public PartyCore(IList<ITextTypeWrapper> name, string id, IList<IContact> contacts, string timeZone)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("A party needs an id", nameof(id));
            }

            this.Id = id;
            this.Name = name != null ? new List<ITextTypeWrapper>(name) : new List<ITextTypeWrapper>();
            this.Contacts = contacts != null ? new List<IContact>(contacts) : new List<IContact>();
            this.TimeZone = timeZone;
        }

        /// <inheritdoc />
        public string Id { get; }

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Name { get; }

        /// <inheritdoc />
        public IList<IContact> Contacts { get; }

        /// <inheritdoc />
        public string TimeZone { get; }
    }
}
