/*
 * Serializes a header entity into one JSON object through the shared CommonStreamWriter. It writes
 * the entity and parent ids and, when an SDMX header is attached, that header's dataset
 * attributes, first name and source texts, test flag, one sender object and an array of receivers.
 * Party and contact writing is split into overloads so the same party body serves both the named
 * sender object and the anonymous objects inside the receiver array. Each using block closes the
 * JSON object or array it opened, so the nesting follows the block structure.
 */
using Org.Sdmxsource.Sdmx.Api.Model.Header;
using System.Collections.Generic;
using System.Linq;

namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    internal class HeaderStreamWriter : AbstractEntityStreamingWriter
    {
        private readonly CommonStreamWriter commonWriter;

        public HeaderStreamWriter(CommonStreamWriter commonWriter)
        {
            if (commonWriter == null)
            {
                throw new System.ArgumentNullException(nameof(commonWriter));
            }

            this.commonWriter = commonWriter;
        }

        /// <summary>
        /// Streams the Entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override void Write(Model.HeaderEntity entity)
        {
            if (entity != null)
            {
                // The using scope closes this object only after every property, including the
                // nested sender and receiver, has been written.
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    IHeader header = entity.SdmxHeader;
                    // With no SDMX header, only the two ids are written and the object is closed.
                    if (header != null)
                    {
                        this.commonWriter.WriteProperty("dataSetAgencyId", header.GetAdditionalAttribtue("DataSetAgency"));
                        // Only the first localized text is kept, and a header with no names writes
                        // an empty string rather than null.
                        this.commonWriter.WriteProperty("name", header.Name.FirstOrDefault()?.Value ?? string.Empty);
                        this.commonWriter.WriteProperty("source", header.Source.FirstOrDefault()?.Value ?? string.Empty);
                        this.commonWriter.WriteProperty("test", header.Test);
                        this.commonWriter.WriteProperty("structureType", header.GetAdditionalAttribtue("StructureUsage"));
                        this.commonWriter.WriteProperty("dataSetId", header.GetAdditionalAttribtue("DataSetID"));
                        this.commonWriter.WriteProperty("dataSetAction", header.GetAdditionalAttribtue("DataSetAction"));
                        // Sender is a single party and resolves to the named-object overload,
                        // while Receiver is a list and resolves to the array overload.
                        Write("sender", header.Sender);
                        Write("receiver", header.Receiver);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a named array holding one anonymous object per party, in list order; an empty
        /// list yields an empty array.
        /// </summary>
        private void Write(string propertyName, IList<IParty> receiver)
        {
            using (this.commonWriter.WriteStartArray(propertyName))
            {
                foreach (var party in receiver)
                {
                    using (this.commonWriter.WriteStartObject())
                    {
                        this.Write(party);
                    }
                }
            }
        }

        public void Write(string propertyName, IParty party)
        {
            using (this.commonWriter.WriteStartObject(propertyName))
            {
                this.Write(party);
            }
        }

        /// <summary>
        /// Writes only the party's properties and opens no object, so every caller must already
        /// have started one for it.
        /// </summary>
        private void Write(IParty party)
        {

            this.commonWriter.WriteProperty("id", party.Id);
            this.commonWriter.Write("name", party.Name);
            // Resolves to the contact-list overload, which produces a nested contacts array inside
            // the party object.
            this.Write("contacts", party.Contacts);
            this.commonWriter.TryWrite("timeZone", party.TimeZone);
        }

        private void Write(string propertyName, IList<Org.Sdmxsource.Sdmx.Api.Model.Objects.Base.IContact> contacts)
        {
            using (commonWriter.WriteStartArray(propertyName))
            {
                foreach (var contact in contacts)
                {
                    Write(contact);
                }
            }
        }

        /// <summary>
        /// Each contact gets its own anonymous object, so the contacts array holds one object per
        /// contact in list order.
        /// </summary>
        private void Write(Org.Sdmxsource.Sdmx.Api.Model.Objects.Base.IContact contact)
        {
            using (this.commonWriter.WriteStartObject())
            {
                this.commonWriter.Write("department", contact.Departments);
                this.commonWriter.Write("role", contact.Role);
                this.commonWriter.Write("name", contact.Name);
                this.commonWriter.Write("email", contact.Email);
                this.commonWriter.Write("telephone", contact.Telephone);
                this.commonWriter.Write("uri", contact.Uri);
                this.commonWriter.Write("fax", contact.Fax);
                this.commonWriter.Write("x400", contact.X400);
            }
        }
    }
}
