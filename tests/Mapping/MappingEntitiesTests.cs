/*
 * Tests the mapping store's entity managers against one shared store. Entities are written through
 * EntityPersistenceManager and read back through EntityRetrieverManager, and both are built over
 * the same DatabaseManager. Most tests start from AddDataset, which adds a connection and a
 * dataset under it. They then check full reads, patches, deletes, permission lookups,
 * authorization refusals or an XML round trip. Every test adds rows to the same store, so the
 * assertions pick entities by their own ids or compare counts before and after, and never expect
 * an empty store.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Store;
using Xunit;

namespace Tests.Mapping
{
    /// <summary>
    /// IClassFixture gives every test in this class the same StoreFixture instance, so rows added
    /// by one test stay visible to the tests that run after it.
    /// </summary>
    public class MappingEntitiesTests : IClassFixture<StoreFixture>
    {
        /// <summary>
        /// Used as the parent of mapping sets and as a permission key; the other tests read mapping
        /// sets back by this parent.
        /// </summary>
        private const string DataflowUrn = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_SAMPLE(1.0)";

        /// <summary>
        /// The part after the scheme reference, ECO, is a category path inside the scheme; the URN
        /// is the second permission key.
        /// </summary>
        private const string CategoryUrn = "urn:sdmx:org.sdmx.infomodel.categoryscheme.Category=TEST:CAT_SAMPLE(1.0).ECO";

        private readonly StoreFixture _store;

        private readonly DatabaseManager _databaseManager;

        private readonly EntityRetrieverManager _retriever;

        private readonly EntityPersistenceManager _persistence;

        /// <summary>
        /// xUnit builds a new instance for each test, so the structures are saved again before
        /// every test. ConfigurationStore hands the fixture's settings to the managers only for a
        /// store id equal to the settings name.
        /// </summary>
        public MappingEntitiesTests(StoreFixture store)
        {
            this._store = store;
            MappingTestHelper.SaveStructures(store);
            this._databaseManager = new DatabaseManager(new ConfigurationStore(store.Settings));
            this._retriever = new EntityRetrieverManager(this._databaseManager);
            this._persistence = new EntityPersistenceManager(this._databaseManager);
        }

        [Fact]
        public void EntitiesAreAddedReadUpdatedAndDeletedThroughTheManagers()
        {
            var sid = this._store.StoreId;
            var dataset = this.AddDataset();
            // The test takes columns[0] as FREQ and columns[1] as TIME, so it relies on the
            // returned columns coming back in input order.
            var columns = this._persistence.AddEntities(new List<DataSetColumnEntity>
            {
                new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = "FREQ", Description = "frequency" },
                new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = "TIME" }
            }).ToList();
            this._persistence.Add(new LocalCodeEntity { StoreId = sid, ParentId = columns[0].EntityId, ObjectId = "A" });
            this._persistence.Add(new ColumnDescriptionSourceEntity { StoreId = sid, ParentId = columns[0].EntityId, DescriptionTable = "FREQS", RelatedField = "CODE", DescriptionField = "LABEL" });
            var time = columns[1];
            // The TIME column is the output, from and to column of the pre-formatted time; the
            // column read below expects only TIME to report IsTimePreFormatted.
            var mappingSet = this._persistence.Add(new MappingSetEntity
            {
                StoreId = sid, ParentId = DataflowUrn, DataSetId = dataset.EntityId, Name = "sample mapping",
                TimePreFormattedEntity = new TimePreFormattedEntity { OutputColumn = time, FromColumn = time, ToColumn = time }
            });
            var registry = this._persistence.Add(new RegistryEntity { StoreId = sid, Name = "registry", Url = "http://registry", IsPublic = true });
            var webService = this._persistence.Add(new NsiwsEntity { StoreId = sid, Name = "ws", Url = "http://ws", Proxy = true });
            var user = this._persistence.Add(new UserEntity { StoreId = sid, UserName = "reader", Permissions = Permissions(CategoryUrn) });

            // QueryForThisEntityId narrows the read to one id, so Single fails if none or several
            // come back.
            var readDataset = this._retriever.GetEntities<DatasetEntity>(sid, dataset.EntityId.QueryForThisEntityId(), Detail.Full).Single();
            Assert.Equal(("sample", "select * from T", "sql", dataset.ParentId), (readDataset.Name, readDataset.Query, readDataset.EditorType, readDataset.ParentId));
            // Permission keys come back in no fixed order, so they are sorted before comparing;
            // the category URN sorts first.
            Assert.Equal(new[] { CategoryUrn, DataflowUrn }, readDataset.Permissions.Keys.OrderBy(k => k));
            var readColumns = this._retriever.GetEntities<DataSetColumnEntity>(sid, dataset.QueryForThisParentId(), Detail.Full).OrderBy(c => c.Name).ToList();
            // TIME was added without a description, so null is expected for it.
            Assert.Equal(new[] { ("FREQ", "frequency", false), ("TIME", null, true) }, readColumns.Select(c => (c.Name, c.Description, c.IsTimePreFormatted)));
            Assert.Equal("A", this._retriever.GetEntities<LocalCodeEntity>(sid, columns[0].QueryForThisParentId(), Detail.Full).Single().ObjectId);
            Assert.Equal("LABEL", this._retriever.GetEntities<ColumnDescriptionSourceEntity>(sid, columns[0].QueryForThisParentId(), Detail.Full).Single().DescriptionField);
            // Other tests add mapping sets under the same dataflow, so the one added here is
            // picked by its id.
            var readMappingSet = this._retriever.GetEntities<MappingSetEntity>(sid, DataflowUrn.QueryForThisParentId(), Detail.Full).Single(m => m.EntityId == mappingSet.EntityId);
            Assert.Equal((dataset.EntityId, time.EntityId), (readMappingSet.DataSetId, readMappingSet.TimePreFormattedEntity.ToColumn.EntityId));
            // EntityQuery.Empty returns every registry in the store, including those added by
            // other tests, hence Contains instead of Single.
            Assert.Contains(this._retriever.GetEntities<RegistryEntity>(sid, EntityQuery.Empty, Detail.Full), r => r.EntityId == registry.EntityId && r.Url == "http://registry" && r.IsPublic);
            Assert.Contains(this._retriever.GetEntities<NsiwsEntity>(sid, EntityQuery.Empty, Detail.Full), w => w.EntityId == webService.EntityId && w.Proxy);
            Assert.Equal(new[] { CategoryUrn }, this._retriever.GetEntities<UserEntity>(sid, user.EntityId.QueryForThisEntityId(), Detail.Full).Single().Permissions.Keys);

            // The patch replaces only /name; the follow-up read checks that Url kept its old
            // value.
            this._persistence.GetEngine<RegistryEntity>(sid).Update(new PatchRequest { new PatchDocument { Op = "replace", Path = "/name", Value = "renamed" } }, EntityType.Registry, registry.EntityId);
            Assert.Equal(("renamed", "http://registry"), this._retriever.GetEntities<RegistryEntity>(sid, registry.EntityId.QueryForThisEntityId(), Detail.Full).Select(r => (r.Name, r.Url)).Single());
            this._persistence.GetEngine<NsiwsEntity>(sid).Delete(webService.EntityId, EntityType.Nsiws);
            // A read by the id of a deleted entity is expected to give an empty sequence, not to
            // throw.
            Assert.Empty(this._retriever.GetEntities<NsiwsEntity>(sid, webService.EntityId.QueryForThisEntityId(), Detail.Full));
        }

        [Fact]
        public void DatasetUsedByAMappingSetIsNotDeleted()
        {
            var sid = this._store.StoreId;
            var dataset = this.AddDataset();
            var mappingSet = this._persistence.Add(new MappingSetEntity { StoreId = sid, ParentId = DataflowUrn, DataSetId = dataset.EntityId, Name = "in use" });
            var engine = this._persistence.GetEngine<DatasetEntity>(sid);

            Assert.Throws<SdmxConflictException>(() => engine.Delete(dataset.EntityId, EntityType.DatasetEntity));
            Assert.Single(this._retriever.GetEntities<DatasetEntity>(sid, dataset.EntityId.QueryForThisEntityId(), Detail.Full));

            // Deleting the mapping set first removes the reference that blocked the dataset
            // delete.
            this._persistence.GetEngine<MappingSetEntity>(sid).Delete(mappingSet.EntityId, EntityType.MappingSetEntity);
            engine.Delete(dataset.EntityId, EntityType.DatasetEntity);
            Assert.Empty(this._retriever.GetEntities<DatasetEntity>(sid, dataset.EntityId.QueryForThisEntityId(), Detail.Full));
        }

        [Fact]
        public void PermissionRetrieverGivesTheUrnsOfDatasetsConnectionsAndUsers()
        {
            var dataset = this.AddDataset();
            var user = this._persistence.Add(new UserEntity { StoreId = this._store.StoreId, UserName = "permitted", Permissions = Permissions(DataflowUrn, CategoryUrn) });
            var retriever = new PermissionRetriever(this._store.Database);
            // A second dataset under the same connection but with only the category key, showing
            // that each dataset gets its own stored keys and not those of its sibling.
            var categoryOnly = this._persistence.Add(new DatasetEntity { StoreId = this._store.StoreId, ParentId = dataset.ParentId, Name = "category only", Query = "select 1", Permissions = Permissions(CategoryUrn) });
            var datasets = new List<DatasetEntity> { new DatasetEntity { EntityId = dataset.EntityId }, new DatasetEntity { EntityId = categoryOnly.EntityId } };
            // The connection's id is the dataset's ParentId; AddDataset stored only DataflowUrn
            // for it, which the assertion below expects.
            var connections = new List<DdbConnectionEntity> { new DdbConnectionEntity { EntityId = dataset.ParentId } };
            var users = new List<UserEntity> { new UserEntity { EntityId = user.EntityId } };

            // One call per entity type; nothing is returned, and the assertions read the same list
            // objects afterwards.
            retriever.UpdatePermissions(datasets);
            retriever.UpdatePermissions(connections);
            retriever.UpdatePermissions(users);

            var both = new[] { CategoryUrn, DataflowUrn };
            Assert.Equal(both, datasets[0].Permissions.Keys.OrderBy(k => k));
            Assert.Equal(new[] { CategoryUrn }, datasets[1].Permissions.Keys);
            Assert.Equal(new[] { DataflowUrn }, connections[0].Permissions.Keys);
            Assert.Equal(both, users[0].Permissions.Keys.OrderBy(k => k));
        }

        [Fact]
        public void CategoryPermissionFindsItsCategoryByTheWholePath()
        {
            const string trade = "urn:sdmx:org.sdmx.infomodel.categoryscheme.Category=TEST:CAT_SAMPLE(1.0).SOC.TRADE";
            var user = this._persistence.Add(new UserEntity { StoreId = this._store.StoreId, UserName = "trade", Permissions = Permissions(trade) });

            Assert.Equal(new[] { trade }, this._retriever.GetEntities<UserEntity>(this._store.StoreId, user.EntityId.QueryForThisEntityId(), Detail.Full).Single().Permissions.Keys);
            Assert.Throws<ResourceNotFoundException>(() => this._persistence.Add(new UserEntity { StoreId = this._store.StoreId, UserName = "none", Permissions = Permissions(trade.Replace("SOC.TRADE", "SOC.ECO")) }));
        }

        [Fact]
        public void AuthorizationManagerDecidesWhetherAddUpdateAndDeleteGoThrough()
        {
            var sid = this._store.StoreId;
            var registry = this._persistence.Add(new RegistryEntity { StoreId = sid, Name = "kept" });
            var refused = new EntityPersistenceManager(this._databaseManager, new Authorization(false));
            var allowed = new EntityPersistenceManager(this._databaseManager, new Authorization(true));
            var rename = new PatchRequest { new PatchDocument { Op = "replace", Path = "/name", Value = "renamed" } };
            // A local function so the registry count can be taken again after each step; other
            // tests add registries too, so the count is compared, never fixed.
            int Count() => this._retriever.GetEntities<RegistryEntity>(sid, EntityQuery.Empty, Detail.Full).Count();
            var count = Count();

            Assert.Throws<SdmxUnauthorisedException>(() => refused.Add(new RegistryEntity { StoreId = sid, Name = "refused" }));
            Assert.Throws<SdmxUnauthorisedException>(() => refused.GetEngine<RegistryEntity>(sid).Update(rename, EntityType.Registry, registry.EntityId));
            Assert.Throws<SdmxUnauthorisedException>(() => refused.GetEngine<RegistryEntity>(sid).Delete(registry.EntityId, EntityType.Registry));
            // Allows only entities named allowed. The batch mixes one allowed and one refused
            // entity, and the count check after it shows neither was stored.
            var firstOnly = new EntityPersistenceManager(this._databaseManager, new Authorization(entity => (entity as RegistryEntity)?.Name == "allowed"));
            Assert.Throws<SdmxUnauthorisedException>(() => firstOnly.AddEntities(new List<RegistryEntity> { new RegistryEntity { StoreId = sid, Name = "allowed" }, new RegistryEntity { StoreId = sid, Name = "refused" } }));
            Assert.Equal(count, Count());
            var dataset = this.AddDataset();
            // DeleteChildren by the connection id is refused as well, and the dataset under it is
            // still there afterwards.
            Assert.Throws<SdmxUnauthorisedException>(() => refused.GetEngine<DatasetEntity>(sid).DeleteChildren(dataset.ParentId, EntityType.DatasetEntity));
            Assert.Single(this._retriever.GetEntities<DatasetEntity>(sid, dataset.EntityId.QueryForThisEntityId(), Detail.Full));
            Assert.Equal("kept", this._retriever.GetEntities<RegistryEntity>(sid, registry.EntityId.QueryForThisEntityId(), Detail.Full).Single().Name);

            // With the allowing manager every call goes through; one registry is added and the
            // original is deleted, so the count ends where it started.
            allowed.Add(new RegistryEntity { StoreId = sid, Name = "allowed" });
            allowed.GetEngine<RegistryEntity>(sid).Update(rename, EntityType.Registry, registry.EntityId);
            Assert.Equal("renamed", this._retriever.GetEntities<RegistryEntity>(sid, registry.EntityId.QueryForThisEntityId(), Detail.Full).Single().Name);
            allowed.GetEngine<RegistryEntity>(sid).Delete(registry.EntityId, EntityType.Registry);
            Assert.Equal(count, Count());
        }

        [Fact]
        public void DatasetsAreExportedToXmlAndImportedBack()
        {
            var sid = this._store.StoreId;
            var dataset = this.AddDataset();
            var stored = this._retriever.GetEntities<DatasetEntity>(sid, dataset.EntityId.QueryForThisEntityId(), Detail.Full).ToList<IEntity>();
            var importExport = new DataSetImportExportEntity();
            var xml = new StringBuilder();
            // The writer is disposed before the string is read, so its buffered output reaches the
            // StringBuilder.
            using (var writer = XmlWriter.Create(xml))
            {
                importExport.Write(writer, new EntitiesByType { { EntityType.DatasetEntity, stored } });
            }

            List<IEntity> read;
            using (var reader = XmlReader.Create(new StringReader(xml.ToString())))
            {
                // The reader is advanced to the element named RootName before Read is called.
                reader.ReadToFollowing(importExport.RootName);
                read = importExport.Read(reader, null);
            }

            var expected = (DatasetEntity)stored[0];
            var actual = (DatasetEntity)read.Single();
            // Comparing tuples shows every field at once on a failure; Permissions are left out of
            // the comparison.
            Assert.Equal(
                (expected.EntityId, expected.Name, expected.Description, expected.ParentId, expected.Query, expected.OrderByClause, expected.JSONQuery, expected.EditorType),
                (actual.EntityId, actual.Name, actual.Description, actual.ParentId, actual.Query, actual.OrderByClause, actual.JSONQuery, actual.EditorType));
        }

        /// <summary>
        /// Gives each URN the same read_write value; a repeated URN would make ToDictionary throw.
        /// </summary>
        private static Dictionary<string, string> Permissions(params string[] urns)
        {
            return urns.ToDictionary(urn => urn, urn => "read_write");
        }

        /// <summary>
        /// Adds a connection that holds only the dataflow key and a dataset under it that holds
        /// both keys; the permission test relies on this split.
        /// </summary>
        private DatasetEntity AddDataset()
        {
            var sid = this._store.StoreId;
            var connection = this._persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb", DbType = "MySQL", AdoConnString = "Server=ddb", Permissions = Permissions(DataflowUrn) });
            return this._persistence.Add(new DatasetEntity
            {
                StoreId = sid, ParentId = connection.EntityId, Name = "sample", Description = "a sample", Query = "select * from T",
                OrderByClause = "FREQ", JSONQuery = "{}", EditorType = "sql", Permissions = Permissions(DataflowUrn, CategoryUrn)
            });
        }

        /// <summary>
        /// Test authorization manager that returns either a fixed answer or the result of a
        /// predicate on the entity.
        /// </summary>
        private sealed class Authorization : IEntityAuthorizationManager
        {
            private readonly System.Func<IEntity, bool> _allow;

            public Authorization(bool allow) => this._allow = entity => allow;

            public Authorization(System.Func<IEntity, bool> allow) => this._allow = allow;

            /// <summary>
            /// The id-based overload has no entity, so the predicate gets null. The bool
            /// constructor ignores its argument, while the name check returns false for null.
            /// </summary>
            public bool CanAccess(string storeId, string entityId, EntityType entityType, AccessType accessType) => this._allow(null);

            public bool CanAccess(IEntity entity, AccessType accessType) => this._allow(entity);
        }
    }
}
