/*
 * Tests transcoding rules in the mapping store. Each test builds a connection, dataset, FREQ
 * column and mapping set, then adds two component mappings with one transcoding each and puts
 * rules under them. A rule pairs an optional DSD code with local codes of a column and an optional
 * uncoded value. The first test adds, reads, patches and deletes rules through the managers. The
 * second pushes rules through the streaming engine, remapping imported ids through EntityIdMapping
 * and parsing the JSON the writer produces.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Engine.Streaming;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Store;
using Xunit;

namespace Tests.Mapping
{
    public class TranscodingRuleTests : IClassFixture<StoreFixture>
    {
        private readonly string _sid;

        private readonly EntityRetrieverManager _retriever;

        private readonly EntityPersistenceManager _persistence;

        public TranscodingRuleTests(StoreFixture store)
        {
            this._sid = store.StoreId;
            MappingTestHelper.SaveStructures(store);
            // Besides the sample structures, the bundled SDMX artefacts are saved into the same
            // store before each test.
            new BundledSdmxArtefactImporter(new BundledSdmxArtefactsParser(new StructureParsingManager())).Save(store.Settings);
            var databaseManager = new DatabaseManager(new ConfigurationStore(store.Settings));
            this._retriever = new EntityRetrieverManager(databaseManager);
            this._persistence = new EntityPersistenceManager(databaseManager);
        }

        [Fact]
        public void RulesAreAddedUpdatedAndDeleted()
        {
            var (column, transcoding, _) = this.AddTranscodings();
            // An existing local code is later attached to a rule; after the read, its entity id is
            // compared to show the rule reuses it and does not create a copy.
            var existing = this._persistence.Add(new LocalCodeEntity { StoreId = this._sid, ParentId = column, ObjectId = "MM" });
            // Three shapes: a code with two new local codes, a code with no new ones, and no code
            // with one local code plus an uncoded value.
            var rules = new List<TranscodingRuleEntity>
            {
                this.Rule(transcoding, "A", column, "A1", "A2"),
                this.Rule(transcoding, "M", column),
                this.Rule(transcoding, null, column, "X")
            };
            rules[1].LocalCodes.Add(existing);
            rules[2].UncodedValue = "free";
            this._persistence.AddEntities(rules);

            var read = this.Read(transcoding);
            // Each rule is flattened to code:localcodes:uncoded. A null DSD code gives an empty
            // first part, so the third rule reads :X:free; the order shows rules come back in
            // insert order.
            Assert.Equal(
                new[] { "A:A1,A2:", "M:MM:", ":X:free" },
                read.Select(r => $"{r.DsdCodeEntity?.ObjectId}:{string.Join(",", r.LocalCodes.Select(l => l.ObjectId))}:{r.UncodedValue}"));
            Assert.Equal(existing.EntityId, read[1].LocalCodes.Single().EntityId);
            // The test expects code Z to be unknown in the FREQ mapping, so Add throws
            // ResourceNotFoundException.
            Assert.Throws<ResourceNotFoundException>(() => this._persistence.Add(this.Rule(transcoding, "Z", column, "Z1")));

            var first = read[0];
            // One patch changes three things: the id of a local code addressed by its entity id in
            // the path, the linked DSD code (taken from the M rule), and the uncoded value.
            this._persistence.GetEngine<TranscodingRuleEntity>(this._sid).Update(
                new PatchRequest
                {
                    new PatchDocument { Op = "replace", Path = $"/local_code/{first.LocalCodes[0].EntityId}/id", Value = "B1" },
                    new PatchDocument { Op = "replace", Path = "/code/entityId", Value = read[1].DsdCodeEntity.EntityId },
                    new PatchDocument { Op = "replace", Path = "/uncodedValue", Value = "changed" }
                },
                EntityType.TranscodingRule,
                first.EntityId);
            var updated = this.Read(transcoding)[0];
            Assert.Equal(("M", "B1", "changed"), (updated.DsdCodeEntity.ObjectId, updated.LocalCodes[0].ObjectId, updated.UncodedValue));

            this._persistence.GetEngine<TranscodingRuleEntity>(this._sid).Delete(first.EntityId, EntityType.TranscodingRule);
            Assert.DoesNotContain(this.Read(transcoding), r => r.EntityId == first.EntityId);
            // After the delete the column keeps only MM and X, the local codes of the remaining
            // rules; B1 and A2 of the deleted rule are gone.
            var localCodes = this._retriever.GetEntities<LocalCodeEntity>(this._sid, column.QueryForThisParentId(), Detail.Full).Select(l => l.ObjectId);
            Assert.Equal(new[] { "MM", "X" }, localCodes.OrderBy(l => l));
        }

        [Fact]
        public void RulesAreImportedWithIdMappingAndAddedFromJson()
        {
            var (column, transcoding, updateStatus) = this.AddTranscodings();
            // The rule names column 77, a source-side id that the mapping below sends to the real
            // column.
            var rule = this.Rule(transcoding, "A", "77", "I1");
            rule.EntityId = "5";
            // Neither 5 nor 999 is a stored id. The read still shows code A, so the code is
            // matched by ObjectId during import.
            rule.DsdCodeEntity.EntityId = "999";
            var statusRule = this.Rule(updateStatus, "Append", "77", "I2");
            var mapping = new EntityIdMapping();
            mapping.Add(EntityType.ColumnDescriptorEntity, "77", column);
            var engine = this._persistence.GetEngine<TranscodingRuleEntity>(this._sid);

            // Import writes its results to the writer and records the new rule id under the old id
            // 5; the JSON output carries the same new id.
            var imported = Run(writer => engine.Import(Reader(rule, statusRule), writer, mapping));

            var newId = mapping.Get(EntityType.TranscodingRule, "5");
            Assert.Equal(newId, (string)imported[0]["entityId"]);
            var read = this.Read(transcoding).Single(r => r.EntityId == newId);
            Assert.Equal(("A", "I1", column), (read.DsdCodeEntity.ObjectId, read.LocalCodes.Single().ObjectId, read.LocalCodes[0].ParentId));
            Assert.Equal("Append", this.Read(updateStatus).Single().DsdCodeEntity.ObjectId);

            // The cast selects the stream engine's Add, which takes entities from a reader and
            // reports to a writer.
            var added = Run(writer => ((IEntityPersistanceStreamEngine)engine).Add(Reader(this.Rule(transcoding, "M", column, "S1")), writer));

            var addedRule = this.Read(transcoding).Single(r => r.EntityId == (string)added[0]["entityId"]);
            Assert.Equal(("M", "S1"), (addedRule.DsdCodeEntity.ObjectId, addedRule.LocalCodes.Single().ObjectId));
        }

        /// <summary>
        /// Serializes the entities, then reopens the bytes with a reader moved past the message
        /// start into the transcoding rule section, the position Import and Add are given.
        /// </summary>
        private static EntityStreamingReader Reader(params IEntity[] entities)
        {
            var stream = new MemoryStream();
            // Disposing the writer completes the output before the bytes are copied out.
            using (var writer = new EntityStreamingWriter(stream))
            {
                writer.Write(entities);
            }

            var reader = new EntityStreamingReader("s", new MemoryStream(stream.ToArray()), EntityType.TranscodingRule);
            reader.MoveToNextMessage();
            reader.MoveToNextEntityTypeSection();
            return reader;
        }

        /// <summary>
        /// Runs the action against a writer over a memory stream and returns the JSON array under
        /// data.transcodingRule.
        /// </summary>
        private static JArray Run(System.Action<IEntityStreamingWriter> action)
        {
            var stream = new MemoryStream();
            using (var writer = new EntityStreamingWriter(stream))
            {
                action(writer);
            }

            return (JArray)JObject.Parse(Encoding.UTF8.GetString(stream.ToArray()))["data"]["transcodingRule"];
        }

        /// <summary>
        /// Builds an unsaved rule; a null code leaves DsdCodeEntity null, and each string becomes a
        /// new local code under the column.
        /// </summary>
        private TranscodingRuleEntity Rule(string transcoding, string code, string column, params string[] localCodes)
        {
            var rule = new TranscodingRuleEntity { StoreId = this._sid, ParentId = transcoding };
            rule.DsdCodeEntity = code == null ? null : new IdentifiableEntity(EntityType.CodeEntity) { ObjectId = code };
            foreach (var localCode in localCodes)
            {
                rule.LocalCodes.Add(new LocalCodeEntity { StoreId = this._sid, ParentId = column, ObjectId = localCode });
            }

            return rule;
        }

        private List<TranscodingRuleEntity> Read(string transcoding)
        {
            return this._retriever.GetEntities<TranscodingRuleEntity>(this._sid, transcoding.QueryForThisParentId(), Detail.Full).ToList();
        }

        /// <summary>Adds a column and two transcodings: one of the FREQ mapping, one of a mapping without codelist.</summary>
        private (string Column, string Transcoding, string UpdateStatus) AddTranscodings()
        {
            var sid = this._sid;
            var connection = this._persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" });
            var dataset = this._persistence.Add(new DatasetEntity { StoreId = sid, ParentId = connection.EntityId, Name = "ds", Query = "select 1" });
            var column = this._persistence.Add(new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = "FREQ" });
            var mappingSet = this._persistence.Add(new MappingSetEntity { StoreId = sid, ParentId = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_SAMPLE(1.0)", DataSetId = dataset.EntityId, Name = "ms" });
            // Sets store, parent and the column on a component mapping, saves it, then saves a
            // transcoding under it and returns the transcoding id.
            string Transcoding(ComponentMappingEntity mapping)
            {
                mapping.StoreId = sid;
                mapping.ParentId = mappingSet.EntityId;
                mapping.GetColumns().Add(column);
                return this._persistence.Add(new TranscodingEntity { StoreId = sid, ParentId = this._persistence.Add(mapping).EntityId }).EntityId;
            }

            // Returns the column id, the FREQ transcoding id and the STATUS metadata transcoding
            // id, in that order.
            return (column.EntityId, Transcoding(new ComponentMappingEntity { Component = new Component { ObjectId = "FREQ" } }), Transcoding(new ComponentMappingEntity { IsMetadata = true, MetadataAttributeSdmxId = "STATUS" }));
        }
    }
}
