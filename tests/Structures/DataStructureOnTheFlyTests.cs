/*
 * Runs DataStructureOnTheFlyEngine end to end. Template mappings stored in the database become a
 * data structure with a mapping set, which is read back through the DSD reference and then
 * deleted. The test saves the shared test structures and creates a connection, a dataset with
 * columns F, T, S and V, and template mapping rows with their code and time transcodings. It then
 * wires the engine from the per-store persistence and retrieval engines. It checks that the names,
 * dataset, component types, codelist, code transcodings and time transcoding survive the round
 * trip, and that deletion leaves neither the DSD artefact nor any mapping set.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Engine.Cloning;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStore.Store.Engine;
using Tests.Mapping;
using Tests.Store;
using Xunit;

namespace Tests.Structures
{
    public class DataStructureOnTheFlyTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public DataStructureOnTheFlyTests(StoreFixture store) => this._store = store;

        [Fact]
        public void TemplateMappingsMakeADataStructureWithMappingSetThatComesBackByAnnotationAndIsDeleted()
        {
            var sid = this._store.StoreId;
            // Stores the structures that the template SQL below looks up by concept id and
            // codelist id; an INSERT ... SELECT that finds no match inserts no row.
            MappingTestHelper.SaveStructures(this._store);
            var databaseManager = new DatabaseManager(new ConfigurationStore(this._store.Settings));
            var retriever = new EntityRetrieverManager(databaseManager);
            var persistence = new EntityPersistenceManager(databaseManager);
            var connection = persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" });
            var dataset = persistence.Add(new DatasetEntity { StoreId = sid, ParentId = connection.EntityId, Name = "ds", Query = "select * from T" });
            persistence.AddEntities(new[] { "F", "T", "S", "V" }.Select(n => new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = n }).ToList());
            using (var db = this._store.Database.CreateConnection())
            {
                // Each TEMPLATE_MAPPING insert is followed by its transcoding rows, which take the
                // new template's key from LAST_INSERT_ID(), so the statements must keep this
                // order. F maps AN and YR to A and MO to M. The quarterly time rule reads the year
                // from position 0 with length 4 and the period from position 4 with length 2.
                db.Execute(
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COMPONENT_ID, COMPONENT_TYPE, CON_ID, ITEM_SCHEME_ID) SELECT 'F', 'FREQ', 'Dimension', C.CON_ID, A.ART_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID, ARTEFACT A WHERE I.ID = 'FREQ' AND A.ID = 'CL_FREQ';" +
                    "INSERT INTO TM_TRANSCODING (TEMPLATE_ID, LOCAL_CODE, DSD_CODE) VALUES (LAST_INSERT_ID(), 'AN', 'A'), (LAST_INSERT_ID(), 'YR', 'A'), (LAST_INSERT_ID(), 'MO', 'M');" +
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COMPONENT_ID, COMPONENT_TYPE, CON_ID) SELECT 'T', 'TIME_PERIOD', 'TimeDimension', C.CON_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID WHERE I.ID = 'TIME_PERIOD';" +
                    "INSERT INTO TM_TIME_TRANSCODING (TEMPLATE_ID, FREQ, IS_DATE, P_START, P_LENGTH, Y_START, Y_LENGTH) VALUES (LAST_INSERT_ID(), 'Q', 0, 4, 2, 0, 4);" +
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COMPONENT_ID, COMPONENT_TYPE, CON_ID) SELECT 'S', 'OBS_STATUS', 'DataAttribute', C.CON_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID WHERE I.ID = 'OBS_STATUS';" +
                    "INSERT INTO TM_TRANSCODING (TEMPLATE_ID, LOCAL_CODE, DSD_CODE) VALUES (LAST_INSERT_ID(), '0', 'E');" +
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COMPONENT_ID, COMPONENT_TYPE, CON_ID) SELECT 'V', 'OBS_VALUE', 'PrimaryMeasure', C.CON_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID WHERE I.ID = 'OBS_VALUE';");
            }

            var database = databaseManager.GetDatabase(sid);
            // Built from the typed engines of the same store; each cast throws
            // InvalidCastException if a manager returns a different engine type for sid.
            var engine = new DataStructureOnTheFlyEngine(
                databaseManager,
                new DefaultsEntityRetrieverEngine<DataSetColumnEntity>(database),
                (MappingSetPersistenceEngine)persistence.GetEngine<MappingSetEntity>(sid),
                (ComponentMappingPersistenceEngine)persistence.GetEngine<ComponentMappingEntity>(sid),
                (TranscodingPersistenceEngine)persistence.GetEngine<TranscodingEntity>(sid),
                (TranscodingRuleEntityPersistenceEngine)persistence.GetEngine<TranscodingRuleEntity>(sid),
                new DefaultsEntityRetrieverEngine<DatasetEntity>(database),
                (MappingSetEntityRetriever)retriever.GetRetrieverEngine<MappingSetEntity>(sid),
                (ComponentMappingRetrieverEngine)retriever.GetRetrieverEngine<ComponentMappingEntity>(sid),
                (TranscodingRetrieverEngine)retriever.GetRetrieverEngine<TranscodingEntity>(sid),
                (TranscodingRuleRetrieverEngine)retriever.GetRetrieverEngine<TranscodingRuleEntity>(sid),
                new MaintainableRefRetrieverEngine(database, null),
                new EntityCloneHelper(retriever, persistence, sid));
            var dsd = new StructureReferenceImpl("TEST", "DSD_FLY", "1.0", SdmxStructureEnumType.Dsd);
            // Reads every template mapping with full detail, including the four inserted above.
            var mappings = retriever.GetEntities<TemplateMapping>(sid, EntityQuery.Empty, Detail.Full).ToList();
            // Clearing T's code transcodings matches the null expected for it below, where T
            // carries only its time transcoding.
            mappings.Single(m => m.ColumnName == "T").Transcodings = null;

            engine.Add(sid, new DSDOnTheFlyEntity { DsdId = dsd, DsdNames = new Dictionary<string, string> { { "en", "On the fly" } }, Dataset = dataset, Mappings = mappings });
            // The saved structure is found again from the DSD reference alone.
            var read = engine.GetByAnnotation(sid, dsd);

            Assert.Equal(("ds", "On the fly"), (read.Dataset.Name, read.DsdNames["en"]));
            // Each mapping is flattened to column, component id, type, codelist id, its code
            // transcodings sorted by local code and joined as LOCAL=DSD, and its single time
            // transcoding. For T, "Q T0,4 T4,2" is frequency Q, then column T with year start 0
            // and length 4, then column T with period start 4 and length 2. SingleOrDefault fails
            // if a mapping has more than one time transcoding.
            Assert.Equal(
                new[] { ("F", "FREQ", "Dimension", "CL_FREQ", "AN=A,MO=M,YR=A", (string)null), ("S", "OBS_STATUS", "DataAttribute", null, "0=E", null), ("T", "TIME_PERIOD", "TimeDimension", null, null, "Q T0,4 T4,2"), ("V", "OBS_VALUE", "PrimaryMeasure", null, null, null) },
                read.Mappings.OrderBy(m => m.ColumnName).Select(m => (m.ColumnName, m.ComponentId, m.ComponentType, m.ItemSchemeId?.MaintainableId,
                    m.Transcodings == null ? null : string.Join(",", m.Transcodings.OrderBy(t => t.Key).Select(t => t.Key + "=" + t.Value)),
                    m.TimeTranscoding?.Select(t => $"{t.Frequency} {t.Year?.Column?.Name}{t.Year?.Start},{t.Year?.Length} {t.Period?.Column?.Name}{t.Period?.Start},{t.Period?.Length}").SingleOrDefault())));

            engine.Delete(sid, dsd);

            // After Delete the reference resolves to null. The counts cover DSD_FLY artefacts and
            // every MAPPING_SET row in the store, so both must drop to zero.
            Assert.Null(engine.GetByAnnotation(sid, dsd));
            Assert.Equal((0L, 0L), this._store.Database.Query<(long, long)>("SELECT (SELECT COUNT(*) FROM ARTEFACT WHERE ID = 'DSD_FLY'), (SELECT COUNT(*) FROM MAPPING_SET)").Single());
        }
    }
}
