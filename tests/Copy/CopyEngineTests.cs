/*
 * Tests CopyEngine on two StoreFixture databases: copying a whole store into another, copying one
 * mapping set with the entities it depends on, cloning a dataset inside one store, and copying a
 * header template from one dataflow to another. Populate saves the SDMX structures in the source,
 * builds a DatabaseManager that sees both fixtures through Stores, and fills the source with one
 * linked entity of each copied type, adding parents before children so each new id can serve as
 * the next parent. AssertMappingSetCopied then follows every link of the copied mapping set and
 * checks that it points at entities of the same store.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Mapping;
using Tests.Store;
using Xunit;

namespace Tests.Copy
{
    public class CopyEngineTests
    {
        /// <summary>
        /// Parent of the mapping set and of the header template.
        /// </summary>
        private const string DataflowUrn = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_SAMPLE(1.0)";

        /// <summary>
        /// Used only as the key of the user's permission, which the store copy must keep.
        /// </summary>
        private const string CategoryUrn = "urn:sdmx:org.sdmx.infomodel.categoryscheme.Category=TEST:CAT_SAMPLE(1.0).ECO";

        [Fact]
        public void CopyOfAStoreBringsEverythingIntoANewStore()
        {
            using (var source = new StoreFixture())
            using (var target = new StoreFixture())
            {
                var (engine, retriever, _) = Populate(source, target);

                // The engine is bound to the source store, so this copies everything into the
                // target.
                var result = engine.Copy(target.StoreId);

                Assert.Equal(StatusType.Success, result.Status);
                // All copy results come as one message whose lines are split on either line-break
                // character.
                var lines = result.Messages.Single().Split('\n', '\r');
                // Populate adds exactly one entity of each listed type, so each must report 1 out
                // of 1.
                Assert.All(new[] { "User", "MsDbDataProvider", "DatasetEntity", "MappingSetEntity", "Registry", "Nsiws", "HeaderTemplate" }, t => Assert.Contains($"Copied 1 out of 1 of type {t}", lines));
                Assert.Contains("Imported 7 SDMX artifacts", lines);
                AssertMappingSetCopied(retriever, target.StoreId);
                // Single makes each lookup fail unless the target holds exactly one matching
                // entity.
                T One<T>(IEntityQuery query) where T : IEntity => retriever.GetEntities<T>(target.StoreId, query, Detail.Full).Single();
                Assert.Equal(
                    (CategoryUrn, "http://registry", "http://ws", "SENDER"),
                    (One<UserEntity>(EntityQuery.Empty).Permissions.Keys.Single(), One<RegistryEntity>(EntityQuery.Empty).Url, One<NsiwsEntity>(EntityQuery.Empty).Url, One<HeaderTemplate>(DataflowUrn.QueryForThisParentId()).Sender.EntityId));
                // A copy into the engine's own store throws instead of returning a failed result.
                Assert.Throws<BadRequestException>(() => engine.Copy(source.StoreId));
            }
        }

        [Fact]
        public void MappingSetIsCopiedWithItsParentsDatasetsAreClonedAndHeadersCopied()
        {
            using (var source = new StoreFixture())
            using (var target = new StoreFixture())
            {
                var (engine, retriever, mappingSet) = Populate(source, target);
                MappingTestHelper.Save(source, "Copy/other-structures.xml");
                MappingTestHelper.Save(target, "Copy/other-structures.xml");
                //// the copied columns get other ids than the source's
                target.Database.ExecuteNonQueryFormat("ALTER TABLE DATASET_COLUMN AUTO_INCREMENT = 100");

                // Only the mapping set with this entity id is copied, and its dataset, connection
                // and columns must come along with it for the assertion below to pass.
                var copy = engine.Copy(target.StoreId, EntityType.MappingSetEntity, mappingSet.EntityId.QueryForThisEntityId());

                Assert.Equal(StatusType.Success, copy.Status);
                AssertMappingSetCopied(retriever, target.StoreId);

                var sid = source.StoreId;
                var dataset = retriever.GetEntities<DatasetEntity>(sid, EntityQuery.Empty, Detail.Full).Single();
                // The copy with a flag stays inside the source store; with true the dataset is
                // cloned, and its connection is cloned too.
                Assert.Equal(StatusType.Success, engine.Copy(EntityType.DatasetEntity, dataset.EntityId.QueryForThisEntityId(), true).Status);
                var clone = retriever.GetEntities<DatasetEntity>(sid, EntityQuery.Empty, Detail.Full).Single(d => d.EntityId != dataset.EntityId);
                var connection = retriever.GetEntities<DdbConnectionEntity>(sid, clone.ParentId.QueryForThisEntityId(), Detail.Full).Single();
                // Clones get the name "Copy of " plus the original name plus a number, e.g. "ds"
                // becomes "Copy of ds (1)".
                Assert.Equal(("Copy of ds (1)", "Copy of ddb (1)"), (clone.Name, connection.Name));
                // The clone gets its own four columns, listed here in sorted order.
                Assert.Equal("FREQ FROM TIME TO", string.Join(" ", retriever.GetEntities<DataSetColumnEntity>(sid, clone.QueryForThisParentId(), Detail.Full).Select(c => c.Name).OrderBy(n => n)));
                // With false, copying the mapping set inside the same store is refused; the
                // conflict comes back in the result's exceptions rather than as a thrown
                // exception.
                var refused = engine.Copy(EntityType.MappingSetEntity, mappingSet.EntityId.QueryForThisEntityId(), false);
                Assert.IsType<ResourceConflictException>(refused.Exceptions.Single());

                const string other = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_OTHER(1.0)";
                // The header of DataflowUrn is copied to the dataflow "other", keeping its sender.
                Assert.Equal(StatusType.Success, engine.CopyHeader(new Uri(DataflowUrn), new Uri(other)).Status);
                Assert.Equal("SENDER", retriever.GetEntities<HeaderTemplate>(sid, other.QueryForThisParentId(), Detail.Full).Single().Sender.EntityId);
                // A second copy to the same dataflow conflicts with the header copied just before.
                Assert.IsType<ResourceConflictException>(engine.CopyHeader(new Uri(DataflowUrn), new Uri(other)).Exceptions.Single());
            }
        }

        /// <summary>
        /// Ids come from the store, so each Add result supplies the EntityId the next entity uses
        /// as its ParentId.
        /// </summary>
        private static (CopyEngine, EntityRetrieverManager, MappingSetEntity) Populate(StoreFixture source, StoreFixture target)
        {
            MappingTestHelper.SaveStructures(source);
            var databaseManager = new DatabaseManager(new Stores(source, target));
            var retriever = new EntityRetrieverManager(databaseManager);
            var persistence = new EntityPersistenceManager(databaseManager);
            var sid = source.StoreId;
            persistence.Add(new UserEntity { StoreId = sid, UserName = "reader", Permissions = new Dictionary<string, string> { [CategoryUrn] = "read" } });
            var connection = persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" });
            var dataset = persistence.Add(new DatasetEntity { StoreId = sid, ParentId = connection.EntityId, Name = "ds", Query = "select * from T" });
            // Columns come back in the order of the names: FREQ, TIME, FROM, TO, which the indexes
            // below rely on.
            var columns = persistence.AddEntities(new[] { "FREQ", "TIME", "FROM", "TO" }.Select(n => new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = n }).ToList()).ToList();
            var column = columns[0];
            var mappingSet = persistence.Add(new MappingSetEntity { StoreId = sid, ParentId = DataflowUrn, DataSetId = dataset.EntityId, Name = "ms",
                TimePreFormattedEntity = new TimePreFormattedEntity { OutputColumn = columns[1], FromColumn = columns[2], ToColumn = columns[3] } });
            var mapping = new ComponentMappingEntity { StoreId = sid, ParentId = mappingSet.EntityId, Component = new Component { ObjectId = "FREQ" }, Type = ComponentMappingType.Standard.AsMappingStoreType() };
            mapping.GetColumns().Add(column);
            // The mapping is saved inside this expression, and its new id becomes the
            // transcoding's parent.
            var transcoding = persistence.Add(new TranscodingEntity { StoreId = sid, ParentId = persistence.Add(mapping).EntityId });
            var rule = new TranscodingRuleEntity { StoreId = sid, ParentId = transcoding.EntityId, DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { ObjectId = "M" } };
            // The local code belongs to the FREQ column, so a copy must point it at the copied
            // FREQ column.
            rule.LocalCodes.Add(new LocalCodeEntity { StoreId = sid, ParentId = column.EntityId, ObjectId = "MM" });
            persistence.Add(rule);
            persistence.Add(new RegistryEntity { StoreId = sid, Name = "registry", Url = "http://registry" });
            persistence.Add(new NsiwsEntity { StoreId = sid, Name = "ws", Url = "http://ws" });
            var sender = new PartyCore(new List<ITextTypeWrapper>(), "SENDER", new List<IContact>(), null);
            persistence.Add(new HeaderEntity { StoreId = sid, ParentId = DataflowUrn, SdmxHeader = new HeaderImpl("IREF", sender) });
            // The engine works from the source store and reaches the other stores through the
            // database manager.
            var engine = new CopyEngine(sid, persistence, retriever, databaseManager.GetDatabase(sid), databaseManager);
            return (engine, retriever, mappingSet);
        }

        private static void AssertMappingSetCopied(EntityRetrieverManager retriever, string storeId)
        {
            // There must be exactly one mapping set for the dataflow in the given store.
            var mappingSet = retriever.GetEntities<MappingSetEntity>(storeId, DataflowUrn.QueryForThisParentId(), Detail.Full).Single();
            var dataset = retriever.GetEntities<DatasetEntity>(storeId, mappingSet.DataSetId.QueryForThisEntityId(), Detail.Full).Single();
            Assert.Equal(("ms", "ds", "ddb"), (mappingSet.Name, dataset.Name, retriever.GetEntities<DdbConnectionEntity>(storeId, dataset.ParentId.QueryForThisEntityId(), Detail.Full).Single().Name));
            // Column ids of that store's dataset, by name, which every link below must match.
            var columns = retriever.GetEntities<DataSetColumnEntity>(storeId, dataset.QueryForThisParentId(), Detail.Full).ToDictionary(c => c.Name, c => c.EntityId);
            var time = mappingSet.TimePreFormattedEntity;
            Assert.Equal((columns["TIME"], columns["FROM"], columns["TO"]), (time.OutputColumn.EntityId, time.FromColumn.EntityId, time.ToColumn.EntityId));
            var mapping = retriever.GetEntities<ComponentMappingEntity>(storeId, mappingSet.QueryForThisParentId(), Detail.Full).Single();
            Assert.Equal(("FREQ", columns["FREQ"]), (mapping.Component.ObjectId, mapping.GetColumns().Single().EntityId));
            // The rule is found through the mapping's TranscodingId, so that link must hold in the
            // copy as well.
            var rule = retriever.GetEntities<TranscodingRuleEntity>(storeId, mapping.TranscodingId.QueryForThisParentId(), Detail.Full).Single();
            var localCode = rule.LocalCodes.Single();
            // Checks the DSD code "M", the local code "MM", and that the local code's parent is
            // the store's own FREQ column.
            Assert.Equal(("M", "MM", columns["FREQ"]), (rule.DsdCodeEntity.ObjectId, localCode.ObjectId, localCode.ParentId));
        }

        /// <summary>
        /// Gives DatabaseManager the connection of each fixture by store id.
        /// </summary>
        private sealed class Stores : IConfigurationStoreManager
        {
            private readonly StoreFixture[] _stores;

            public Stores(params StoreFixture[] stores) => this._stores = stores;

            /// <summary>
            /// Single fails when the store id matches no fixture or more than one.
            /// </summary>
            public ConnectionStringSettings GetConnectionStringSettings(string storeId) => this._stores.Single(s => s.StoreId == storeId).Settings;
        }
    }
}
