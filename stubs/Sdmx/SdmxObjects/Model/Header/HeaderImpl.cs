// Stand-in for the outside SDMX object model (Org.Sdmxsource): a message header.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A message header; set its members after creating it.</summary>
    public class HeaderImpl : IHeader
    {
        private readonly IDictionary<string, string> _additionalAttributes = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>Initializes a new instance of the <see cref="HeaderImpl"/> class.</summary>
        /// <param name="id">The message id.</param>
        /// <param name="sender">The sender.</param>
        public HeaderImpl(string id, IParty sender)
        {
            this.Id = id;
            this.Sender = sender;
        }

        /// <inheritdoc />
        public string Id { get; set; }

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Name { get; } = new List<ITextTypeWrapper>();

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Source { get; } = new List<ITextTypeWrapper>();

        /// <inheritdoc />
        public bool Test { get; set; }

        /// <inheritdoc />
        public IParty Sender { get; set; }

        /// <inheritdoc />
        public IList<IParty> Receiver { get; } = new List<IParty>();

        /// <summary>Sets an additional attribute; a null value removes it.</summary>
        /// <param name="headerField">The field name.</param>
        /// <param name="value">The value.</param>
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

        /// <inheritdoc />
        public string GetAdditionalAttribtue(string headerField)
        {
            string value;
            return this._additionalAttributes.TryGetValue(headerField, out value) ? value : null;
        }
    }
}
