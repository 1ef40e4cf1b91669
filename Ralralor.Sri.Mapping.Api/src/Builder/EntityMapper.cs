namespace Ralralor.Sri.Mapping.Api.Builder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Org.Sdmxsource.Sdmx.Api.Model.Header;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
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
            { EntityType.TranscodingRule, typeof(TranscodingRuleEntity) },
            { EntityType.Registry, typeof(RegistryEntity) },
            { EntityType.Nsiws, typeof(NsiwsEntity) },
            { EntityType.HeaderTemplate, typeof(HeaderEntity) }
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
                case RegistryEntity registry:
                    registry.Proxy = (bool?)json["useProxy"] ?? false;
                    break;
                case HeaderEntity header:
                    header.SdmxHeader = ToHeader(json);
                    break;
            }

            return entity;
        }

        /// <summary>
        /// Reads the SDMX header of a header template.
        /// </summary>
        /// <param name="json">The header template.</param>
        /// <returns>The header.</returns>
        private static IHeader ToHeader(JObject json)
        {
            var header = new HeaderImpl(null, ToParty(json["sender"])) { Test = (bool?)json["test"] ?? false };
            AddAll(header.Name, Texts(json["name"]));
            AddAll(header.Source, Texts(json["source"]));
            AddAll(header.Receiver, json["receiver"]?.Select(ToParty));
            var attributes = new Dictionary<string, string> { { "DataSetAgency", "dataSetAgencyId" }, { "StructureUsage", "structureType" }, { "DataSetID", "dataSetId" }, { "DataSetAction", "dataSetAction" } };
            foreach (var attribute in attributes)
            {
                header.AddAdditionalAttribtue(attribute.Key, (string)json[attribute.Value]);
            }

            return header;
        }

        /// <summary>
        /// Reads a sender or receiver with its contacts.
        /// </summary>
        /// <param name="json">The party, or null.</param>
        /// <returns>The party, or null.</returns>
        private static IParty ToParty(JToken json)
        {
            if (json == null || json.Type == JTokenType.Null)
            {
                return null;
            }

            var contacts = new List<IContact>();
            foreach (var item in json["contacts"] ?? new JArray())
            {
                var contact = new ContactCore();
                AddAll(contact.Departments, Texts(item["department"]));
                AddAll(contact.Role, Texts(item["role"]));
                AddAll(contact.Name, Texts(item["name"]));
                AddAll(contact.Email, item["email"]?.Values<string>());
                AddAll(contact.Telephone, item["telephone"]?.Values<string>());
                AddAll(contact.Uri, item["uri"]?.Values<string>());
                AddAll(contact.Fax, item["fax"]?.Values<string>());
                AddAll(contact.X400, item["x400"]?.Values<string>());
                contacts.Add(contact);
            }

            return new PartyCore(Texts(json["name"]).ToList(), (string)json["id"], contacts, (string)json["timeZone"]);
        }

        /// <summary>
        /// Reads localised texts: an object of the language to the text, or one text without language.
        /// </summary>
        /// <param name="json">The texts, or null.</param>
        /// <returns>The texts that are not empty.</returns>
        private static IEnumerable<ITextTypeWrapper> Texts(JToken json)
        {
            var texts = json is JObject byLanguage ? byLanguage.Properties().Select(p => (p.Name, (string)p.Value)) : new[] { ((string)null, (string)json) };
            return texts.Where(text => !string.IsNullOrWhiteSpace(text.Item2)).Select(text => new TextTypeWrapperImpl(text.Item1, text.Item2)).ToList();
        }

        /// <summary>
        /// Adds the items, if any, to the list.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="items">The items, or null.</param>
        private static void AddAll<T>(IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                list.Add(item);
            }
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
