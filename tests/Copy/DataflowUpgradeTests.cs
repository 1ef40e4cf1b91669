/*
 * Checks that an upgrade engine copies a dataflow's mapping set onto another dataflow, including
 * its dataset, columns, time pre-formatting, component mappings and transcoding rules. The test
 * first seeds the shared store with the sample structures and with the structures in an upgrade
 * file. It then builds a mapping set for DF_SAMPLE and upgrades it twice: once with the upgrade
 * file as structure set source, and once with no file. The local Read function reloads each copy
 * and flattens it into one string, so every outcome is compared in a single assertion. The error
 * cases cover validation, conflict and not-found exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine.Cloning;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Tests.Mapping;
using Tests.Store;
using Xunit;

namespace Tests.Copy
{
    public class DataflowUpgradeTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public DataflowUpgradeTests(StoreFixture store) => this._store = store;

        [Fact]
        public void MappingSetIsUpgradedWithAStructureSetFileOrOneBuiltOnTheFly()
        {
            var sid = this._store.StoreId;
            MappingTestHelper.SaveStructures(this._store);
            var file = new FileInfo(Path.Combine(AppContext.BaseDirectory, "Data", "Upgrade", "upgrade-structures.xml"));
            new MappingStoreManager(this._store.Settings, new List<ArtefactImportStatus>()).SaveStructures(file.GetSdmxObjects(new StructureParsingManager()));
            var manager = new DatabaseManager(new ConfigurationStore(this._store.Settings));
            var retriever = new EntityRetrieverManager(manager);
            var persistence = new EntityPersistenceManager(manager);
            // Builds dataflow URNs with agency TEST and version 1.0, so a bare id is enough to
            // name a source or a target.
            Uri Urn(string id) => new Uri("urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:" + id + "(1.0)");
            var from = Urn("DF_SAMPLE");
            var dataset = persistence.Add(new DatasetEntity { StoreId = sid, ParentId = persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" }).EntityId, Name = "ds", Query = "select 1" });
            // Later code uses these columns by position: 0 is FREQ, 1 STATUS, 2 TIME, 3 FROM and 4
            // TO.
            var columns = persistence.AddEntities(new[] { "FREQ", "STATUS", "TIME", "FROM", "TO" }.Select(n => new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = n }).ToList()).ToList();
            var source = persistence.Add(new MappingSetEntity { StoreId = sid, ParentId = from.ToString(), DataSetId = dataset.EntityId, Name = "ms",
                TimePreFormattedEntity = new TimePreFormattedEntity { OutputColumn = columns[2], FromColumn = columns[3], ToColumn = columns[4] } });
            // Adds a component mapping on the column at the given index and returns its entity id;
            // for example, Map("FREQ", 0) binds component FREQ to column FREQ.
            string Map(string component, int column)
            {
                var mapping = new ComponentMappingEntity { StoreId = sid, ParentId = source.EntityId, Component = new Component { ObjectId = component } };
                mapping.GetColumns().Add(columns[column]);
                return persistence.Add(mapping).EntityId;
            }

            var transcoding = persistence.Add(new TranscodingEntity { StoreId = sid, ParentId = Map("FREQ", 0) }).EntityId;
            Map("OBS_STATUS", 1);
            // Each pair is a DSD code followed by a local code, so A is stored with local code 1
            // and M with local code 12, both against the FREQ column.
            persistence.AddEntities(new[] { ("A", "1"), ("M", "12") }.Select(r => new TranscodingRuleEntity
            {
                StoreId = sid, ParentId = transcoding, DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { ObjectId = r.Item1 },
                LocalCodes = { new LocalCodeEntity { StoreId = sid, ParentId = columns[0].EntityId, ObjectId = r.Item2 } }
            }).ToList());

            string Read(string target)
            {
                // Single requires exactly one mapping set under the target dataflow, and the next
                // assertion proves the copy got a new dataset rather than sharing the original.
                var set = retriever.GetEntities<MappingSetEntity>(sid, Urn(target).ToString().QueryForThisParentId(), Detail.Full).Single();
                Assert.NotEqual(dataset.EntityId, set.DataSetId);
                var names = retriever.GetEntities<DataSetColumnEntity>(sid, set.DataSetId.QueryForThisParentId(), Detail.Full).ToDictionary(c => c.EntityId, c => c.Name);
                var time = set.TimePreFormattedEntity;
                Assert.Equal(("TIME", "FROM", "TO"), (names[time.OutputColumn.EntityId], names[time.FromColumn.EntityId], names[time.ToColumn.EntityId]));
                return string.Join("; ", retriever.GetEntities<ComponentMappingEntity>(sid, set.QueryForThisParentId(), Detail.Full).OrderBy(m => m.Component.ObjectId).Select(m =>
                {
                    var column = m.GetColumns().Single();
                    Assert.Equal(set.DataSetId, column.ParentId);
                    // A mapping without a transcoding queries with "0" instead of a null id; the
                    // expected strings show that such mappings contribute no rules.
                    var rules = retriever.GetEntities<TranscodingRuleEntity>(sid, (m.TranscodingId ?? "0").QueryForThisParentId(), Detail.Full);
                    Assert.All(rules, r => Assert.Equal(column.EntityId, r.LocalCodes.Single().ParentId));
                    // Produces "component<column" followed by the sorted "local>dsd" rules; for
                    // example, FREQ with rules A/1 and M/12 gives "FREQ<FREQ 1>A 12>M".
                    return m.Component.ObjectId + "<" + column.Name + string.Concat(rules.Select(r => " " + r.LocalCodes[0].ObjectId + ">" + r.DsdCodeEntity.ObjectId).OrderBy(s => s));
                }));
            }

            var engine = new DataflowUpgradeEngine(new EntityCloneHelper(retriever, persistence, sid), new SdmxStoreCloneHelper(this._store.Database));
            // Upgrading to DF_UPG without any structure set file is rejected with
            // ValidationException.
            Assert.Throws<ValidationException>(() => engine.Upgrade(from, Urn("DF_UPG"), null));
            engine.Upgrade(from, Urn("DF_UPG"), new[] { file });
            // With the file, DSD code A becomes Y and OBS_STATUS becomes OBS_CONF, while the local
            // codes and column names are kept.
            Assert.Equal("FREQ<FREQ 1>Y 12>M; OBS_CONF<STATUS", Read("DF_UPG"));
            // DF_UPG now owns a mapping set, so a second upgrade into it raises
            // ResourceConflictException.
            Assert.Throws<ResourceConflictException>(() => engine.Upgrade(from, Urn("DF_UPG"), new[] { file }));
            // DF_SAME has no mapping set yet, so using it as the source raises
            // ResourceNotFoundException.
            Assert.Throws<ResourceNotFoundException>(() => engine.Upgrade(Urn("DF_SAME"), from, null));
            engine.Upgrade(from, Urn("DF_SAME"), null);
            // Without a file, the component ids and DSD codes are carried over unchanged.
            Assert.Equal("FREQ<FREQ 1>A 12>M; OBS_STATUS<STATUS", Read("DF_SAME"));
        }
    }
}
