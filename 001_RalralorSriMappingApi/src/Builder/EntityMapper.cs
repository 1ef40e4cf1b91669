namespace Ralralor.Sri.Mapping.Api.Builder
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Reads an entity of a section of an entity message into the <see cref="IEntity"/> of the section's type
    /// </summary>
    public class EntityMapper
    {
        /// <summary>
        /// The entity types to the classes read
        /// </summary>
        private static readonly IDictionary<EntityType, Type> _types = new Dictionary<EntityType, Type>
        {
            { EntityType.MsDbDataProvider, typeof(DdbConnectionEntity) },
            { EntityType.DatasetEntity, typeof(DatasetEntity) },
            { EntityType.ColumnDescriptorEntity, typeof(DataSetColumnEntity) },
            { EntityType.LocalCode, typeof(LocalCodeEntity) },
            { EntityType.MappingSetEntity, typeof(MappingSetEntity) },
            { EntityType.ComponentMapping, typeof(ComponentMappingEntity) },
            { EntityType.Transcoding, typeof(TranscodingEntity) },
            { EntityType.TranscodingRule, typeof(TranscodingRuleEntity) }
        };

        /// <summary>
        /// The serializer; codes are read as <see cref="IdentifiableEntity"/>
        /// </summary>
        private readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new CodeConverter() } });

        /// <summary>
        /// Reads the entity object at the reader's position.
        /// </summary>
        /// <param name="section">The section name.</param>
        /// <param name="entityType">The entity type of the section.</param>
        /// <param name="reader">The reader, at the start of the entity object.</param>
        /// <returns>The entity, or null if the section's type is not read.</returns>
        public IEntity CastToObject(string section, EntityType entityType, JsonReader reader)
        {
            var json = JObject.Load(reader);
            if (!_types.TryGetValue(entityType, out var type))
            {
                return null;
            }

            var entity = (IEntity)json.ToObject(type, this._serializer);
            switch (entity)
            {
                case MappingSetEntity mappingSet:
                    mappingSet.DataSetId = (string)json["dataset"]?["entityId"];
                    mappingSet.TimePreFormattedEntity = json["timePreFormatted"]?.ToObject<TimePreFormattedEntity>(this._serializer);
                    break;
                case ComponentMappingEntity componentMapping:
                    componentMapping.TranscodingId = (string)json["transcoding"]?["entityId"];
                    componentMapping.SetColumns(json["dataset_column"]?.ToObject<List<DataSetColumnEntity>>(this._serializer));
                    break;
            }

            return entity;
        }

        /// <summary>
        /// Creates the codes of transcoding rules
        /// </summary>
        private sealed class CodeConverter : CustomCreationConverter<IIdentifiableEntity>
        {
            /// <inheritdoc />
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(IIdentifiableEntity);
            }

            /// <inheritdoc />
            public override IIdentifiableEntity Create(Type objectType)
            {
                return new IdentifiableEntity(EntityType.CodeEntity);
            }
        }
    }
}
