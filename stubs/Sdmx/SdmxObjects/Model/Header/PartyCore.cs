// Stand-in for the outside SDMX object model (Org.Sdmxsource): a sender or receiver of a message header.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public class PartyCore : IParty
    {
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

        public string Id { get; }

        public IList<ITextTypeWrapper> Name { get; }

        public IList<IContact> Contacts { get; }

        public string TimeZone { get; }
    }
}
