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
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    IHeader header = entity.SdmxHeader;
                    if (header != null)
                    {
                        this.commonWriter.WriteProperty("dataSetAgencyId", header.GetAdditionalAttribtue("DataSetAgency"));
                        this.commonWriter.WriteProperty("name", header.Name.FirstOrDefault()?.Value ?? string.Empty);
                        this.commonWriter.WriteProperty("source", header.Source.FirstOrDefault()?.Value ?? string.Empty);
                        this.commonWriter.WriteProperty("test", header.Test);
                        this.commonWriter.WriteProperty("structureType", header.GetAdditionalAttribtue("StructureUsage"));
                        this.commonWriter.WriteProperty("dataSetId", header.GetAdditionalAttribtue("DataSetID"));
                        this.commonWriter.WriteProperty("dataSetAction", header.GetAdditionalAttribtue("DataSetAction"));
                        Write("sender", header.Sender);
                        Write("receiver", header.Receiver);
                    }
                }
            }
        }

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

        public void Write(string propertyName, IParty buildFrom)
        {
            using (this.commonWriter.WriteStartObject(propertyName))
            {
                this.Write(buildFrom);
            }
        }

        private void Write(IParty buildFrom)
        {

            this.commonWriter.WriteProperty("id", buildFrom.Id);
            this.commonWriter.Write("name", buildFrom.Name);
            this.Write("contacts", buildFrom.Contacts);
            this.commonWriter.TryWrite("timeZone", buildFrom.TimeZone);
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

        private void Write(Org.Sdmxsource.Sdmx.Api.Model.Objects.Base.IContact buildFrom)
        {
            using (this.commonWriter.WriteStartObject())
            {
                this.commonWriter.Write("department", buildFrom.Departments);
                this.commonWriter.Write("role", buildFrom.Role);
                this.commonWriter.Write("name", buildFrom.Name);
                this.commonWriter.Write("email", buildFrom.Email);
                this.commonWriter.Write("telephone", buildFrom.Telephone);
                this.commonWriter.Write("uri", buildFrom.Uri);
                this.commonWriter.Write("fax", buildFrom.Fax);
                this.commonWriter.Write("x400", buildFrom.X400);
            }
        }
    }
}
