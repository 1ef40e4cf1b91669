/*
 * Writes a time pre-formatted entity as a timePreFormatted object holding three nested objects,
 * outputColumn, fromColumn and toColumn, each with a column's entity id and name; a null entity
 * writes nothing.
 */
using System;

namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;

    internal class TimePreFormattedStreamWriter : AbstractEntityStreamingWriter
    {
        private readonly CommonStreamWriter commonWriter;
        public TimePreFormattedStreamWriter(CommonStreamWriter commonWriter)
        {
            if (commonWriter == null)
            {
                throw new System.ArgumentNullException(nameof(commonWriter));
            }
            this.commonWriter = commonWriter;
        }

        public override void Write(Model.TimePreFormattedEntity entity)
        {
            if (entity != null)
            {
                // The enclosing object is named, so this must be called while a JSON object is
                // open, as the mapping-set writer does.
                using (this.commonWriter.WriteStartObject("timePreFormatted"))
                {
                    using (this.commonWriter.WriteStartObject("outputColumn"))
                    {
                        this.Write(entity.OutputColumn);
                    }
                    using (this.commonWriter.WriteStartObject("fromColumn"))
                    {
                        this.Write(entity.FromColumn);
                    }
                    using (this.commonWriter.WriteStartObject("toColumn"))
                    {
                        this.Write(entity.ToColumn);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the column's properties and opens no object, so the caller must already have
        /// opened one; a null column leaves that object empty.
        /// </summary>
        public override void Write(Model.DataSetColumnEntity entity)
        {

            if (entity != null)
            {
                this.commonWriter.WriteEntityId(entity);
                this.commonWriter.WriteProperty("name", entity.Name);
            }
        }
    }
}
