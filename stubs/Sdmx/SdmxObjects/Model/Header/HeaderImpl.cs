// Stand-in for the outside SDMX object model (Org.Sdmxsource): a message header.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public class HeaderImpl : IHeader
    {
        private readonly IDictionary<string, string> _additionalAttributes = new Dictionary<string, string>(StringComparer.Ordinal);

        public HeaderImpl(string id, IParty sender)
        {
            this.Id = id;
            this.Sender = sender;
        }

        public string Id { get; set; }

        public IList<ITextTypeWrapper> Name { get; } = new List<ITextTypeWrapper>();

        public IList<ITextTypeWrapper> Source { get; } = new List<ITextTypeWrapper>();

        public bool Test { get; set; }

        public IParty Sender { get; set; }

        public IList<IParty> Receiver { get; } = new List<IParty>();

        public void AddAdditionalAttribtue(string headerField, string value)
        {
            if (value == null)
            {
                this._additionalAttributes.Remove(headerField);
            }
            else
            {
                this._additionalAttributes[headerField] = value;
            }
        }

        public string GetAdditionalAttribtue(string headerField)
        {
            string value;
            return this._additionalAttributes.TryGetValue(headerField, out value) ? value : null;
        }
    }
}
