/*
 * Tests the JSON streaming of mapping-store entities: Write sends entities and a closing error
 * status through EntityStreamingWriter into memory, and Read parses the text back with
 * EntityStreamingReader by walking messages, then entity-type sections, then entities, in that
 * nested order. The fixture builders make a small graph whose ids point at one another (dataset 5,
 * column 11, mapping set 7, component mapping 20, transcoding 30, rule 31, local code 41), so
 * nested references can be found in the output. The three facts check the section names and shapes
 * of the written JSON, that reading gives back equal entities, and that the reader's type filter
 * skips other sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine.Streaming;
using Ralralor.Sri.Mapping.Api.Model;
using Xunit;

namespace Tests.Api
{
    public class EntityStreamingTests
    {
        /// <summary>
        /// Every column gets parent "5", the dataset id used by the dataset and mapping set
        /// fixtures.
        /// </summary>
        private static DataSetColumnEntity Column(string id, string name)
        {
            return new DataSetColumnEntity { EntityId = id, ParentId = "5", Name = name };
        }

        /// <summary>
        /// Rule 31 of transcoding 30 maps DSD code "A" to local code "Y" of column 11; the writer
        /// shows these as rules[0].code.id and local_code[0].id, which the first fact checks
        /// through the time transcoding.
        /// </summary>
        private static TranscodingRuleEntity Rule()
        {
            var rule = new TranscodingRuleEntity { EntityId = "31", ParentId = "30", StoreId = "s1", DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { EntityId = "900", ObjectId = "A" } };
            rule.LocalCodes.Add(new LocalCodeEntity { EntityId = "41", ParentId = "11", ObjectId = "Y", Name = "Yearly" });
            return rule;
        }

        /// <summary>
        /// Mapping 20 belongs to mapping set 7 and points at transcoding 30 and column 11; the
        /// column's LastRetrieval makes the round-trip comparison cover a date as well.
        /// </summary>
        private static ComponentMappingEntity Mapping()
        {
            var mapping = new ComponentMappingEntity { EntityId = "20", ParentId = "7", StoreId = "s1", Type = "A", TranscodingId = "30", DefaultValue = "NaN", Component = new Component { EntityId = "99", ObjectId = "FREQ" } };
            mapping.GetColumns().Add(new DataSetColumnEntity { EntityId = "11", ParentId = "5", Name = "FREQ", LastRetrieval = new DateTime(2024, 3, 4, 5, 6, 7) });
            return mapping;
        }

        private static TranscodingEntity Transcoding()
        {
            var rule = Rule();
            // This copy of the rule is nested inside the time transcoding rather than standing
            // alone, and it carries no store id, unlike the top-level Rule().
            rule.StoreId = null;
            // A quarterly time transcoding that takes the year from 4 characters at position 0 of
            // column TIME and the period from 2 characters at position 5, with the nested rule
            // translating period codes.
            var time = new TimeTranscodingEntity
            {
                ParentId = "30", Frequency = "Q", DateColumn = Column("12", "TIME"),
                Year = new TimeTranscoding { Start = 0, Length = 4, Column = Column("12", "TIME") },
                Period = new PeriodTimeTranscoding { Start = 5, Length = 2, Column = Column("12", "TIME"), Rules = { rule } }
            };
            return new TranscodingEntity
            {
                EntityId = "30", ParentId = "20", StoreId = "s1", Expression = "x",
                Script = new List<TranscodingScriptEntity> { new TranscodingScriptEntity { EntityId = "50", ParentId = "30", Name = "s", Content = "c" } },
                TimeTranscoding = new List<TimeTranscodingEntity> { time }
            };
        }

        private static MappingSetEntity MappingSet()
        {
            // The three pre-formatted time columns have ids 12, 13 and 14; the first fact reads
            // "13" back through timePreFormatted.fromColumn.
            var preFormatted = new TimePreFormattedEntity
            {
                OutputColumn = new DataSetColumnEntity { EntityId = "12", Name = "TIME" },
                FromColumn = new DataSetColumnEntity { EntityId = "13", Name = "FROM" },
                ToColumn = new DataSetColumnEntity { EntityId = "14", Name = "TO" }
            };
            // DataSetId "5" makes the writer emit a nested dataset object, whose entityId the
            // first fact checks.
            return new MappingSetEntity { EntityId = "7", ParentId = "urn:df", StoreId = "s1", Name = "ms", DataSetId = "5", ValidFrom = new DateTime(2020, 1, 1), TimePreFormattedEntity = preFormatted };
        }

        private static string Write(params IEntity[] entities)
        {
            // ToArray still works on a closed MemoryStream, so the text can be read whether or not
            // disposing the writer closes the stream.
            var stream = new MemoryStream();
            using (var writer = new EntityStreamingWriter(stream))
            {
                writer.Write(entities);
                // The status goes after the entities: it shows up as the last JSON section
                // "status", and reading turns it into a final section of type None.
                writer.WriteStatus(StatusType.Error, "bad");
            }

            // Reading happens only after the using block, so all the writer's output is in the
            // stream by then.
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Sections, when given, records every visited section type in order; the filter decides
        /// which sections the reader visits at all, and every entity read must report Success.
        /// </summary>
        private static List<IEntity> Read(string json, EntityType filter, List<EntityType> sections = null)
        {
            var result = new List<IEntity>();
            var reader = new EntityStreamingReader("s1", new MemoryStream(Encoding.UTF8.GetBytes(json)), filter);
            while (reader.MoveToNextMessage())
            {
                while (reader.MoveToNextEntityTypeSection())
                {
                    sections?.Add(reader.CurrentEntityType);
                    while (reader.MoveToNextEntity())
                    {
                        Assert.Equal(StatusType.Success, reader.CurrentEntity.Status);
                        result.Add(reader.CurrentEntity.Entity);
                    }
                }
            }

            return result;
        }

        [Fact]
        public void WriterPutsEachTypeInItsSection()
        {
            // The header exercises the nested JSON shape: a sender with a localized name and a
            // contact email, one receiver, and an additional attribute that the writer turns into
            // dataSetAgencyId.
            var contact = new ContactCore();
            contact.Email.Add("jo@example.org");
            var header = new HeaderImpl("H1", new PartyCore(new[] { new TextTypeWrapperImpl("en", "Sender") }, "SND", new[] { contact }, null)) { Test = true };
            header.AddAdditionalAttribtue("DataSetAgency", "AG");
            header.Receiver.Add(new PartyCore(null, "RCV", null, null));
            var template = new TemplateMapping
            {
                EntityId = "8", ComponentId = "FREQ", ItemSchemeId = new StructureReferenceImpl("urn:sdmx:org.sdmx.infomodel.codelist.Codelist=AG:CL_FREQ(1.0)"),
                TimeTranscoding = new List<TimeTranscodingEntity> { new TimeTranscodingEntity { Frequency = "A" }, new TimeTranscodingEntity { Frequency = "Q" } }
            };

            // The entities are passed in the same order as the section names expected below, with
            // the status section added last.
            var json = JObject.Parse(Write(
                new HeaderEntity { EntityId = "1", ParentId = "urn:df", SdmxHeader = header },
                new NsiwsEntity { EntityId = "2", Url = "http://ws" },
                new RegistryEntity { EntityId = "3", IsPublic = true },
                new DdbConnectionEntity { EntityId = "4", DbType = "mysql" },
                new DatasetEntity { EntityId = "5", ParentId = "4", Query = "select 1" },
                Column("11", "FREQ"),
                new LocalCodeEntity { EntityId = "41", ParentId = "11", ObjectId = "Y" },
                MappingSet(),
                template,
                new TemplateMapping { EntityId = "9", ComponentId = "OBS_VALUE" },
                Mapping(),
                Transcoding(),
                Rule()));

            var data = (JObject)json["data"];
            Assert.Equal(
                new[] { "headerTemplate", "nsiws", "registry", "ddbConnection", "dataset", "datasetColumn", "localCode", "mappingSet", "templateMapping", "componentMapping", "transcoding", "transcodingRule", "status" },
                data.Properties().Select(p => p.Name));
            var sender = data["headerTemplate"][0]["sender"];
            // Each value comes from a different depth of the header: the additional attribute, the
            // sender name keyed by language "en", the first contact email, and the first
            // receiver's id.
            Assert.Equal(("AG", "Sender", "jo@example.org", "RCV"), ((string)data["headerTemplate"][0]["dataSetAgencyId"], (string)sender["name"]["en"], (string)sender["contacts"][0]["email"][0], (string)data["headerTemplate"][0]["receiver"][0]["id"]));
            // The link is built from store id, section name and entity id, e.g. "s1" +
            // "mappingSet" + "7".
            Assert.Equal("s1/mappingSet/7", (string)data["mappingSet"][0]["links"][0]["href"]);
            Assert.Equal(("5", "13"), ((string)data["mappingSet"][0]["dataset"]["entityId"], (string)data["mappingSet"][0]["timePreFormatted"]["fromColumn"]["entityId"]));
            // The time transcodings of a template mapping are written as an object keyed by
            // frequency, here "A" then "Q", not as an array.
            Assert.Equal(new[] { "A", "Q" }, ((JObject)data["templateMapping"][0]["timeTranscodings"]).Properties().Select(p => p.Name));
            Assert.Equal("urn:sdmx:org.sdmx.infomodel.codelist.Codelist=AG:CL_FREQ(1.0)", (string)data["templateMapping"][0]["item_scheme_id"]);
            // The second template has no item scheme, and the writer still writes the key, with an
            // explicit JSON null.
            Assert.Equal(JTokenType.Null, data["templateMapping"][1]["item_scheme_id"].Type);
            var mapping = data["componentMapping"][0];
            // The component mapping shows its transcoding and component as nested objects, and
            // each of its columns carries an isMapped status.
            Assert.Equal(("30", "FREQ", "Transcoded"), ((string)mapping["transcoding"]["entityId"], (string)mapping["component"]["id"], (string)mapping["dataset_column"][0]["isMapped"]));
            var time = data["transcoding"][0]["timeTranscoding"][0];
            // Shows the nested shape of a transcoding: frequency "Q", year length 4, and the
            // period rule mapping code "A" to local code "Y".
            Assert.Equal(("Q", 4, "A", "Y"), ((string)time["frequency"], (int)time["year"]["length"], (string)time["period"]["rules"][0]["code"]["id"], (string)time["period"]["rules"][0]["local_code"][0]["id"]));
            Assert.Equal(("Error", "bad"), ((string)data["status"][0]["status"], (string)data["status"][0]["message"]));
        }

        [Fact]
        public void ReaderGivesBackTheWrittenEntities()
        {
            var originals = new IEntity[]
            {
                new DdbConnectionEntity { EntityId = "4", StoreId = "s1", Name = "ddb", DbType = "mysql", Permissions = new Dictionary<string, string> { { "urn:df", "read_write" } } },
                new DatasetEntity { EntityId = "5", ParentId = "4", StoreId = "s1", Name = "ds", Query = "select 1", JSONQuery = "{}" },
                new DataSetColumnEntity { EntityId = "11", ParentId = "5", StoreId = "s1", Name = "FREQ", Description = "Frequency", LastRetrieval = new DateTime(2024, 3, 4, 5, 6, 7), IsMapped = ColumnMappingStatus.Transcoded, IsTimePreFormatted = true },
                new LocalCodeEntity { EntityId = "41", ParentId = "11", StoreId = "s1", ObjectId = "Y", Name = "Yearly", Description = "every year" },
                MappingSet(),
                Mapping(),
                Transcoding(),
                Rule()
            };
            var json = Write(originals);
            var sections = new List<EntityType>();
            var read = Read(json, EntityType.None, sections);

            // The section types come out in the order the entities were written; the data-source
            // connection's section reads as MsDbDataProvider and the column's as
            // ColumnDescriptorEntity, and the trailing status section reads as None.
            Assert.Equal(new[] { EntityType.MsDbDataProvider, EntityType.DatasetEntity, EntityType.ColumnDescriptorEntity, EntityType.LocalCode, EntityType.MappingSetEntity, EntityType.ComponentMapping, EntityType.Transcoding, EntityType.TranscodingRule, EntityType.None }, sections);
            // The None section from the status gives one null entity, so the list holds one more
            // item than the originals.
            Assert.Null(read.Last());
            // Entities are compared by their JSON serialization, which covers every public
            // property without needing equality members on the models.
            Assert.Equal(originals.Select(JsonConvert.SerializeObject), read.Take(originals.Length).Select(JsonConvert.SerializeObject));
            // GetColumns is a method, and JsonConvert serializes only properties and fields, so
            // the mapping's columns need their own comparison.
            Assert.Equal(JsonConvert.SerializeObject(((ComponentMappingEntity)originals[5]).GetColumns()), JsonConvert.SerializeObject(((ComponentMappingEntity)read[5]).GetColumns()));
            // The rule's DSD code must come back as an IdentifiableEntity, as it was written.
            Assert.IsType<IdentifiableEntity>(((TranscodingRuleEntity)read[7]).DsdCodeEntity);
        }

        [Fact]
        public void ReaderSkipsSectionsOutsideItsFilter()
        {
            // Rule 32 has no store id and a free-text uncoded value instead of a code.
            var json = Write(Mapping(), Rule(), new TranscodingRuleEntity { EntityId = "32", ParentId = "30", UncodedValue = "free" });

            var sections = new List<EntityType>();
            // With the filter set to TranscodingRule, the component mapping section is skipped and
            // the status section is not visited either.
            var read = Read(json, EntityType.TranscodingRule, sections);

            Assert.Equal(new[] { EntityType.TranscodingRule }, sections);
            Assert.Equal(new[] { "31", "32" }, read.Select(e => e.EntityId));
            // The reader fills in its own store id "s1" on rule 32, which had none when written.
            Assert.Equal(("free", "s1"), (((TranscodingRuleEntity)read[1]).UncodedValue, read[1].StoreId));
        }
    }
}
