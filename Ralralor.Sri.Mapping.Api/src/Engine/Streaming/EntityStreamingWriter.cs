namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Newtonsoft.Json;
    using Ralralor.Sri.Mapping.Api.Builder;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Writes entities as JSON. Given a stream it writes one message, <c>{"data":{"&lt;section&gt;":[...],...}}</c>,
    /// each entity type in its own section; given a JSON writer it writes each entity where the writer stands.
    /// </summary>
    public class EntityStreamingWriter : IEntityStreamingWriter, IDisposable
    {
        /// <summary>
        /// The JSON writer
        /// </summary>
        private readonly JsonWriter _writer;

        /// <summary>
        /// Whether this writer writes the message and its sections
        /// </summary>
        private readonly bool _message;

        /// <summary>
        /// The writer of the shared parts
        /// </summary>
        private readonly CommonStreamWriter _commonWriter;

        /// <summary>
        /// The writer of header templates
        /// </summary>
        private readonly HeaderStreamWriter _headerWriter;

        /// <summary>
        /// The writer of web services
        /// </summary>
        private readonly NsiwsStreamWriter _nsiwsWriter;

        /// <summary>
        /// The writer of registries
        /// </summary>
        private readonly RegistryStreamWriter _registryWriter;

        /// <summary>
        /// The writer of mapping sets, template mappings, component mappings and dataset columns
        /// </summary>
        private readonly MappingSetStreamingWriter _mappingSetWriter;

        /// <summary>
        /// The writer of transcodings and transcoding rules
        /// </summary>
        private readonly TranscodingStreamWriter _transcodingWriter;

        /// <summary>
        /// The writer of DDB connections, datasets and local codes
        /// </summary>
        private readonly DatasetStreamWriter _datasetWriter;

        /// <summary>
        /// The type of the open section, null before the first
        /// </summary>
        private EntityType? _section;

        /// <summary>
        /// Whether the message was started
        /// </summary>
        private bool _started;

        /// <summary>
        /// Whether the message was ended
        /// </summary>
        private bool _closed;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityStreamingWriter"/> class that writes one message to the stream.
        /// </summary>
        /// <param name="stream">The stream; it is closed with the writer.</param>
        public EntityStreamingWriter(Stream stream)
            : this(new JsonTextWriter(new StreamWriter(stream, new UTF8Encoding(false))) { Formatting = Formatting.Indented })
        {
            this._message = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityStreamingWriter"/> class that writes each entity where the JSON writer stands.
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        public EntityStreamingWriter(JsonWriter writer)
        {
            this._writer = writer ?? throw new ArgumentNullException(nameof(writer));
            this._commonWriter = new CommonStreamWriter(writer);
            this._headerWriter = new HeaderStreamWriter(this._commonWriter);
            this._nsiwsWriter = new NsiwsStreamWriter(this._commonWriter);
            this._registryWriter = new RegistryStreamWriter(this._commonWriter);
            this._mappingSetWriter = new MappingSetStreamingWriter(this._commonWriter);
            this._transcodingWriter = new TranscodingStreamWriter(this._commonWriter);
            this._datasetWriter = new DatasetStreamWriter(this._commonWriter);
        }

        /// <summary>
        /// Starts the section of the entity type, ending the previous one, unless it is the open one.
        /// Without a message of its own the writer leaves the layout to the caller.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        public void StartSection(EntityType entityType)
        {
            if (!this._message || this._section == entityType)
            {
                return;
            }

            var sectionName = EntityTypeBuilder.GetSectionName(entityType);
            this.StartMessage();
            if (this._section != null)
            {
                this._writer.WriteEndArray();
            }

            this._writer.WritePropertyName(sectionName);
            this._writer.WriteStartArray();
            this._section = entityType;
        }

        /// <inheritdoc />
        public void Write(IEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            this.StartSection(entity.TypeOfEntity);
            switch (entity)
            {
                case HeaderEntity header:
                    this._headerWriter.Write(header);
                    break;
                case NsiwsEntity nsiws:
                    this._nsiwsWriter.Write(nsiws);
                    break;
                case RegistryEntity registry:
                    this._registryWriter.Write(registry);
                    break;
                case MappingSetEntity mappingSet:
                    this._mappingSetWriter.Write(mappingSet);
                    break;
                case TemplateMapping templateMapping:
                    this._mappingSetWriter.Write(templateMapping);
                    break;
                case ComponentMappingEntity componentMapping:
                    this._mappingSetWriter.Write(componentMapping);
                    break;
                case DataSetColumnEntity column:
                    this._mappingSetWriter.Write(column);
                    break;
                case TranscodingEntity transcoding:
                    this._transcodingWriter.Write(transcoding);
                    break;
                case TranscodingRuleEntity rule:
                    this._transcodingWriter.Write(rule);
                    break;
                case DatasetEntity dataset:
                    this._datasetWriter.Write(dataset);
                    break;
                case DdbConnectionEntity connection:
                    this._datasetWriter.Write(connection);
                    break;
                case LocalCodeEntity localCode:
                    this._datasetWriter.Write(localCode);
                    break;
                default:
                    throw new NotSupportedException("Cannot write entities of type " + entity.GetType().Name);
            }
        }

        /// <inheritdoc />
        public void Write(IEnumerable<IEntity> entities)
        {
            foreach (var entity in entities)
            {
                this.Write(entity);
            }
        }

        /// <summary>
        /// Writes a status object; in a message, in the status section.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        public void WriteStatus(StatusType status, string message)
        {
            this.StartSection(EntityType.None);
            using (this._commonWriter.WriteStartObject())
            {
                this._commonWriter.WriteProperty("status", status);
                this._commonWriter.WriteProperty("message", message);
            }
        }

        /// <summary>
        /// Ends the message and closes the stream.
        /// </summary>
        public void Close()
        {
            if (!this._message || this._closed)
            {
                return;
            }

            this._closed = true;
            this.StartMessage();
            if (this._section != null)
            {
                this._writer.WriteEndArray();
            }

            this._writer.WriteEndObject();
            this._writer.WriteEndObject();
            this._writer.Close();
        }

        /// <summary>
        /// Ends the message and closes the stream.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Starts the message unless it is started.
        /// </summary>
        private void StartMessage()
        {
            if (!this._started)
            {
                this._started = true;
                this._writer.WriteStartObject();
                this._writer.WritePropertyName("data");
                this._writer.WriteStartObject();
            }
        }
    }
}
