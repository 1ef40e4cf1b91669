namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;
    using Org.Sdmxsource.Util;

    /// <summary>
    /// Writes transcodings with their scripts and time transcodings, and transcoding rules
    /// </summary>
    internal class TranscodingStreamWriter : AbstractEntityStreamingWriter
    {
        /// <summary>
        /// The common writer
        /// </summary>
        private readonly CommonStreamWriter commonWriter;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingStreamWriter"/> class.
        /// </summary>
        /// <param name="commonWriter">The common writer.</param>
        public TranscodingStreamWriter(CommonStreamWriter commonWriter)
        {
            this.commonWriter = commonWriter ?? throw new ArgumentNullException(nameof(commonWriter));
        }

        /// <inheritdoc />
        public override void Write(Model.TranscodingEntity entity)
        {
            if (entity != null)
            {
                this.WriteTranscoding(entity);
            }
        }

        /// <inheritdoc />
        public override void Write(Model.TranscodingRuleEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteIdentifiable("code", entity.DsdCodeEntity);
                    this.commonWriter.TryWrite("uncodedValue", entity.UncodedValue);
                    using (this.commonWriter.WriteStartArray("local_code"))
                    {
                        foreach (var localCode in entity.LocalCodes ?? new Model.LocalCodeEntity[0])
                        {
                            DatasetStreamWriter.WriteLocalCode(this.commonWriter, localCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the transcoding as an object, with its scripts and time transcodings.
        /// </summary>
        /// <param name="entity">The transcoding.</param>
        public void WriteTranscoding(Model.TranscodingEntity entity)
        {
            using (this.commonWriter.WriteStartObject())
            {
                this.commonWriter.WriteEntityId(entity);
                this.commonWriter.WriteParentId(entity);
                this.commonWriter.WriteDetailsLinks(entity);
                this.commonWriter.TryWrite("expression", entity.Expression);
                if (entity.HasScript())
                {
                    using (this.commonWriter.WriteStartArray("script"))
                    {
                        foreach (var script in entity.Script)
                        {
                            using (this.commonWriter.WriteStartObject())
                            {
                                this.commonWriter.WriteEntityId(script);
                                this.commonWriter.WriteParentId(script);
                                this.commonWriter.WriteSimpleNameable(script);
                                this.commonWriter.TryWrite("content", script.Content);
                            }
                        }
                    }
                }

                if (entity.HasTimeTrascoding())
                {
                    using (this.commonWriter.WriteStartArray("timeTranscoding"))
                    {
                        foreach (var timeTranscoding in entity.TimeTranscoding)
                        {
                            using (this.commonWriter.WriteStartObject())
                            {
                                this.WriteTimeTranscoding(timeTranscoding);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the time transcoding as a property named after its frequency.
        /// </summary>
        /// <param name="entity">The time transcoding.</param>
        public void WriteSimpleTimeTranscoding(Model.TimeTranscodingEntity entity)
        {
            using (this.commonWriter.WriteStartObject(entity.Frequency))
            {
                this.WriteTimeTranscoding(entity);
            }
        }

        /// <summary>
        /// Writes the properties of a time transcoding.
        /// </summary>
        /// <param name="entity">The time transcoding.</param>
        private void WriteTimeTranscoding(Model.TimeTranscodingEntity entity)
        {
            this.commonWriter.WriteParentId(entity);
            this.commonWriter.WriteProperty("frequency", entity.Frequency);
            this.commonWriter.WriteProperty("isDateTime", entity.IsDateTime);
            this.WriteColumn("dateColumn", entity.DateColumn);
            this.WriteTimePart("year", entity.Year);
            this.WriteTimePart("period", entity.Period);
        }

        /// <summary>
        /// Writes where a part of the time is, and for the period its rules, unless it is null.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="part">The part.</param>
        private void WriteTimePart(string propertyName, Model.TimeTranscoding part)
        {
            if (part == null)
            {
                return;
            }

            using (this.commonWriter.WriteStartObject(propertyName))
            {
                this.commonWriter.WriteProperty("start", part.Start);
                this.commonWriter.WriteProperty("length", part.Length);
                this.WriteColumn("column", part.Column);
                if (part is Model.PeriodTimeTranscoding period && period.Rules.ValidCollection())
                {
                    using (this.commonWriter.WriteStartArray("rules"))
                    {
                        foreach (var rule in period.Rules)
                        {
                            this.Write(rule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a dataset column property, unless it is null.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="column">The column.</param>
        private void WriteColumn(string propertyName, Model.DataSetColumnEntity column)
        {
            if (column != null)
            {
                this.commonWriter.WritePropertyName(propertyName);
                DatasetStreamWriter.WriteDataSetColumn(this.commonWriter, column);
            }
        }
    }
}
