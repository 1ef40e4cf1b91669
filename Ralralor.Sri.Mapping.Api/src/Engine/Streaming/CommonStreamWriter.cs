namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Ralralor.Sri.Mapping.Api.Builder;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Writes the JSON parts that the entity writers share
    /// </summary>
    internal class CommonStreamWriter
    {
        /// <summary>
        /// The JSON writer
        /// </summary>
        private readonly JsonWriter _writer;

        /// <summary>
        /// The serializer of object values
        /// </summary>
        private readonly JsonSerializer _serializer = JsonSerializer.CreateDefault();

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonStreamWriter"/> class.
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        public CommonStreamWriter(JsonWriter writer)
        {
            this._writer = writer ?? throw new ArgumentNullException(nameof(writer));
        }

        /// <summary>
        /// Starts an object; disposing the result ends it.
        /// </summary>
        /// <returns>The end of the object.</returns>
        public IDisposable WriteStartObject()
        {
            this._writer.WriteStartObject();
            return new End(this._writer.WriteEndObject);
        }

        /// <summary>
        /// Starts an object property; disposing the result ends it.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The end of the object.</returns>
        public IDisposable WriteStartObject(string propertyName)
        {
            this._writer.WritePropertyName(propertyName);
            return this.WriteStartObject();
        }

        /// <summary>
        /// Starts an array property; disposing the result ends it.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The end of the array.</returns>
        public IDisposable WriteStartArray(string propertyName)
        {
            this._writer.WritePropertyName(propertyName);
            this._writer.WriteStartArray();
            return new End(this._writer.WriteEndArray);
        }

        /// <summary>
        /// Writes a property name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        public void WritePropertyName(string propertyName)
        {
            this._writer.WritePropertyName(propertyName);
        }

        /// <summary>
        /// Writes the entity id, if any.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void WriteEntityId(IEntity entity)
        {
            this.TryWrite("entityId", entity.EntityId);
        }

        /// <summary>
        /// Writes the parent id, if any.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void WriteParentId(IEntity entity)
        {
            this.TryWrite("parentId", entity.ParentId);
        }

        /// <summary>
        /// Writes the name and description, if any.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void WriteSimpleNameable(ISimpleNameableEntity entity)
        {
            this.TryWrite("name", entity.Name);
            this.TryWrite("description", entity.Description);
        }

        /// <summary>
        /// Writes the link to the details of a stored entity: store id, section and entity id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void WriteDetailsLinks(IEntity entity)
        {
            if (string.IsNullOrEmpty(entity.EntityId))
            {
                return;
            }

            var parts = new[] { entity.StoreId, EntityTypeBuilder.GetSectionName(entity.TypeOfEntity), entity.EntityId };
            using (this.WriteStartArray("links"))
            using (this.WriteStartObject())
            {
                this.WriteProperty("rel", "details");
                this.WriteProperty("href", string.Join("/", parts.Where(part => !string.IsNullOrEmpty(part))));
            }
        }

        /// <summary>
        /// Writes a property with a simple value; an enumeration is written by name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void WriteProperty(string propertyName, object value)
        {
            this._writer.WritePropertyName(propertyName);
            this._writer.WriteValue(value is Enum ? value.ToString() : value);
        }

        /// <summary>
        /// Writes a property with any value, serialized.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void WritePropertyObject(string propertyName, object value)
        {
            this._writer.WritePropertyName(propertyName);
            this._serializer.Serialize(this._writer, value);
        }

        /// <summary>
        /// Writes a property unless the value is null or empty.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void TryWrite(string propertyName, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.WriteProperty(propertyName, value);
            }
        }

        /// <summary>
        /// Writes localised texts as an object of the language to the text, unless there are none.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="texts">The texts.</param>
        public void Write(string propertyName, IList<ITextTypeWrapper> texts)
        {
            if (texts == null)
            {
                return;
            }

            using (this.WriteStartObject(propertyName))
            {
                foreach (var text in texts)
                {
                    this.WriteProperty(text.Locale, text.Value);
                }
            }
        }

        /// <summary>
        /// Writes values as an array, unless there are none.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="values">The values.</param>
        public void Write(string propertyName, IList<string> values)
        {
            if (values == null)
            {
                return;
            }

            using (this.WriteStartArray(propertyName))
            {
                foreach (var value in values)
                {
                    this._writer.WriteValue(value);
                }
            }
        }

        /// <summary>
        /// Writes the entity id and object id of an identifiable, unless it is null.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="entity">The identifiable.</param>
        public void WriteIdentifiable(string propertyName, IIdentifiableEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            using (this.WriteStartObject(propertyName))
            {
                this.WriteEntityId(entity);
                this.TryWrite("id", entity.ObjectId);
            }
        }

        /// <summary>
        /// Ends an object or array when disposed
        /// </summary>
        private sealed class End : IDisposable
        {
            /// <summary>
            /// The action that ends it
            /// </summary>
            private readonly Action _end;

            /// <summary>
            /// Initializes a new instance of the <see cref="End"/> class.
            /// </summary>
            /// <param name="end">The action that ends it.</param>
            public End(Action end)
            {
                this._end = end;
            }

            /// <inheritdoc />
            public void Dispose()
            {
                this._end();
            }
        }
    }
}
