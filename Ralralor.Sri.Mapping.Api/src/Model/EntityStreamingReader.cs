using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ralralor.Sri.Mapping.Api.Builder;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Newtonsoft.Json;

namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// It's a class for a stream reader for entities
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="Ralralor.Sri.Mapping.Api.Engine.IEntityStreamingReader" />
    public class EntityStreamingReader : IEntityStreamingReader, IDisposable
    {
        /// <summary>
        /// JSON output processor
        /// </summary>
        private readonly Action<IEntity, JsonWriter, string> _writeLinks;

        /// <summary>
        /// JSON output processor
        /// </summary>
        private readonly Action<IEntity, JsonWriter> _writeDetails;

        /// <summary>
        /// JSON reader
        /// </summary>
        private readonly JsonReader reader;

        /// <summary>
        /// Text reader
        /// </summary>
        private readonly TextReader textReader;

        /// <summary>
        /// Internal variable for Disposable
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Variable to store the store id
        /// </summary>
        private string sid = string.Empty;

        /// <summary>
        /// Variable to store the current type
        /// </summary>
        private EntityType currentEntityType;

        /// <summary>
        /// Variable to store the current entity
        /// </summary>
        private IEntity _currentEntity;

        /// <summary>
        /// Variable to store the entity type builder
        /// </summary>
        private readonly EntityTypeBuilder _entityTypeBuilder;

        /// <summary>
        /// Variable to store the entity mapper
        /// </summary>
        private readonly EntityMapper _entityMapper;

        /// <summary>
        /// Variable to store the current list of entities
        /// </summary>
        public IList<IEntity> _currentEntities;

        /// <summary>
        /// Variable to store the filtered type
        /// </summary>
        private readonly EntityType _filteredEntity;

        /// <summary>
        /// Variable to store the message name (the first level)
        /// </summary>
        private string _messageName = string.Empty;

        /// <summary>
        /// Variable to store the section name (the second level)
        /// </summary>
        private string _sectionName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityStreamingReader"/> class.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="request">The request.</param>
        /// <param name="entityType">Type of the entity.</param>
        public EntityStreamingReader(string sid, Stream request, EntityType entityType)
        {
            textReader = new StreamReader(request, new UTF8Encoding(false));
            reader = new JsonTextReader(textReader) {DateParseHandling = DateParseHandling.DateTimeOffset};
            this.sid = sid;
            this._entityTypeBuilder = new EntityTypeBuilder();
            this._entityMapper = new EntityMapper();
            this._filteredEntity = entityType;
        }

        /// <summary>
        /// Gets the current type of the entity.
        /// </summary>
        /// <value>
        /// The type of the current entity.
        /// </value>
        public EntityType CurrentEntityType => this.currentEntityType;

        /// <summary>
        /// Gets the current entity.
        /// </summary>
        /// <value>
        /// The current entity.
        /// </value>
        public EntityWithResult CurrentEntity => new EntityWithResult(){ Entity = this._currentEntity, Status = StatusType.Success};

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            reader?.Close();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Reset flag of Dispose
        /// </summary>
        /// <param name="managed"></param>
        private void Dispose(bool managed)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            if (managed)
            {
                reader?.Close();
                textReader?.Dispose();
            }
        }

        /// <summary>
        /// Gets the current entities.
        /// </summary>
        /// <returns></returns>
        public IList<IEntity> GetCurrentEntities()
        {
            return _currentEntities;
        }

        /// <summary>
        /// Moves to next entity.
        /// </summary>
        /// <returns>
        /// A boolean for check if it reads the next entity successfully or not
        /// </returns>
        public bool MoveToNextEntity()
        {
            bool result = false;
            while (this.reader.Read() && this.reader.TokenType != JsonToken.EndArray)
            {
                if (this.reader.Depth == 3)
                {
                    SetCurrentEntity();
                    result = true;
                    break;
                }
            }
            return result;
        }

        private void SetCurrentEntity()
        {
            this._currentEntity = this._entityMapper.CastToObject(this._sectionName, this.currentEntityType,
                this.reader);

            if (this._currentEntity != null)
            {
                this._currentEntity.StoreId = sid;
            }
        }

        /// <summary>
        /// Moves to next entity type section.
        /// </summary>
        /// <returns></returns>
        public bool MoveToNextEntityTypeSection()
        {
            bool result = false;
            while (this.reader.Read())
            {
                if (this.reader.Value != null && this.reader.Depth == 2)
                {
                    this._sectionName = this.reader.Value.ToString();
                    this.currentEntityType = this._entityTypeBuilder.Build(this.reader.Path);

                    if (this._filteredEntity == EntityType.None || this._filteredEntity == this.currentEntityType)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Moves to next message.
        /// </summary>
        /// <returns></returns>
        public bool MoveToNextMessage()
        {
            bool result = false;
            while (this.reader.Read())
            {
                if (this.reader.Value != null && this.reader.Depth == 1)
                {
                    this._messageName = this.reader.Value.ToString();
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
