/*
 * Serializes mapping-set, template-mapping, component-mapping and dataset-column entities to JSON
 * through one shared CommonStreamWriter, writing nothing for a null entity. The constructor builds
 * a transcoding writer and a time pre-formatted writer on that same CommonStreamWriter, so their
 * output nests directly inside whatever object this class has open. Component mappings also mark
 * each of their columns as mapped or transcoded before writing them with the static dataset-column
 * writer.
 */
namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using Ralralor.Sri.Mapping.Api.Constant;
    using Org.Sdmxsource.Util;

    internal class MappingSetStreamingWriter : AbstractEntityStreamingWriter
    {
        private readonly CommonStreamWriter commonWriter;

        private readonly TranscodingStreamWriter transcodingStreamWriter;
        private readonly TimePreFormattedStreamWriter timePreFormattedWriter;
        /// <summary>
        /// Both helper writers receive the same CommonStreamWriter, so every part ends up in one
        /// JSON document.
        /// </summary>
        public MappingSetStreamingWriter(CommonStreamWriter commonWriter)
        {
            if (commonWriter == null)
            {
                throw new System.ArgumentNullException(nameof(commonWriter));
            }
            this.commonWriter = commonWriter;
            this.transcodingStreamWriter = new TranscodingStreamWriter(commonWriter);
            this.timePreFormattedWriter = new TimePreFormattedStreamWriter(commonWriter);
        }

        public override void Write(Model.MappingSetEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteSimpleNameable(entity);
                    // The dataset is written as a nested object holding only its entity id, not
                    // the full dataset.
                    using (this.commonWriter.WriteStartObject("dataset"))
                    {
                        this.commonWriter.WriteProperty("entityId", entity.DataSetId);
                    }
                    // The helper adds a timePreFormatted object only when the entity has one;
                    // otherwise nothing is written for it.
                    this.timePreFormattedWriter.Write(entity.TimePreFormattedEntity);
                    this.commonWriter.WriteDetailsLinks(entity);
                    this.commonWriter.WriteProperty("validFrom", entity.ValidFrom);
                    this.commonWriter.WriteProperty("validTo", entity.ValidTo);
                    this.commonWriter.WriteProperty("isMetadata", entity.IsMetadata);
                }
            }
        }

        public override void Write(Model.TemplateMapping entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteProperty("column_name", entity.ColumnName);
                    this.commonWriter.WriteProperty("column_description", entity.ColumnDescription);
                    this.commonWriter.WriteProperty("component_id", entity.ComponentId);
                    this.commonWriter.WriteProperty("component_type", entity.ComponentType);
                    this.commonWriter.WritePropertyObject("concept_urn", entity.ConceptUrn);
                    // A null ItemSchemeId gives null here, while a non-null one is written as the
                    // text of its maintainable URN.
                    this.commonWriter.WritePropertyObject("item_scheme_id", entity.ItemSchemeId?.MaintainableUrn.ToString());
                    // The transcodings object is added only when ValidCollection accepts the
                    // collection, and each key/value pair becomes one property named by its key.
                    if (entity.Transcodings.ValidCollection())
                    {
                        using (this.commonWriter.WriteStartObject("transcodings"))
                        {
                            foreach (var keyValuePair in entity.Transcodings)
                            {
                                this.commonWriter.WriteProperty(keyValuePair.Key, keyValuePair.Value);
                            }
                        }
                    }

                    if (entity.TimeTranscoding.ValidCollection())
                    {
                        using (this.commonWriter.WriteStartObject("timeTranscodings"))
                        {
                            foreach (var timeTranscodingEntity in entity.TimeTranscoding)
                            {
                                // Each time transcoding is written in its simple form by the
                                // transcoding writer, inside the timeTranscodings object.
                                this.transcodingStreamWriter.WriteSimpleTimeTranscoding(timeTranscodingEntity);
                            }
                        }
                    }

                    this.commonWriter.WriteDetailsLinks(entity);
                }
            }
        }

        public override void Write(Model.ComponentMappingEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteProperty("type", entity.Type);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteDetailsLinks(entity);
                    this.commonWriter.WriteProperty("constantValue", entity.ConstantValue);
                    this.commonWriter.WriteProperty("defaultValue", entity.DefaultValue);
                    this.commonWriter.WriteProperty("isMetadata", entity.IsMetadata);

                    // Only the transcoding id is known here, so a stub entity is handed to the
                    // transcoding writer. It carries that id, has the mapping as parent and uses
                    // the same store id.
                    if (!string.IsNullOrEmpty(entity.TranscodingId))
                    {
                        var transcodingEntity = new Model.TranscodingEntity();
                        transcodingEntity.EntityId = entity.TranscodingId;
                        transcodingEntity.ParentId = entity.EntityId;
                        transcodingEntity.StoreId = entity.StoreId;
                        // The property name is written first, so the transcoding writer's output
                        // becomes its value.
                        this.commonWriter.WritePropertyName("transcoding");
                        this.transcodingStreamWriter.WriteTranscoding(transcodingEntity);
                    }

                    this.commonWriter.WriteIdentifiable("component", entity.Component);
                    var columns = entity.GetColumns();
                    // The dataset_column array is always written, and it stays empty when the
                    // mapping has no valid column collection.
                    using (this.commonWriter.WriteStartArray("dataset_column"))
                    {
                        if (columns.ValidCollection())
                        {
                            for (int i = 0; i < columns.Count; i++)
                            {
                                var column = columns[i];
                                // The status is set on each column before it is written. A mapping
                                // with TranscodingId "T1" marks every column Transcoded, while one
                                // with a null or empty id marks them Mapped.
                                column.IsMapped = string.IsNullOrEmpty(entity.TranscodingId)
                                    ? ColumnMappingStatus.Mapped
                                    : ColumnMappingStatus.Transcoded;
                                DatasetStreamWriter.WriteDataSetColumn(this.commonWriter, column);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dataset columns go through the same static writer used for component mappings, so both
        /// produce the same column shape.
        /// </summary>
        public override void Write(Model.DataSetColumnEntity entity)
        {
            if (entity != null)
            {
                DatasetStreamWriter.WriteDataSetColumn(this.commonWriter, entity);
            }
        }
    }
}
