/*
 * Round-trips mapping entities through the store's persistence and retrieval managers. Component
 * mappings are checked for their columns, constants, defaults, transcoding flag and the derived
 * column status. Transcodings are checked in three shapes: scripts, per-frequency time
 * transcodings and advanced time configurations. Template mappings are inserted with raw SQL and
 * read back as resolved entities. The constructor gives every test a fresh dataset with five
 * columns and a mapping set on DF_SAMPLE, and AddMapping creates the standard component mappings
 * the tests need. Entities are read back with Detail.Full, and some checks also compare against
 * Detail.IdOnly.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Model.AdvancedTime;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Store;
using Xunit;

namespace Tests.Mapping
{
    public class ComponentMappingTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        private readonly EntityRetrieverManager _retriever;

        private readonly EntityPersistenceManager _persistence;

        private readonly List<DataSetColumnEntity> _columns;

        private readonly MappingSetEntity _mappingSet;

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own connection,
        /// dataset, columns and mapping set inside the shared store. Columns by index are 0 FREQ, 1
        /// UNUSED, 2 VALUE, 3 TIME and 4 DATE.
        /// </summary>
        public ComponentMappingTests(StoreFixture store)
        {
            this._store = store;
            MappingTestHelper.SaveStructures(store);
            var databaseManager = new DatabaseManager(new ConfigurationStore(store.Settings));
            this._retriever = new EntityRetrieverManager(databaseManager);
            this._persistence = new EntityPersistenceManager(databaseManager);
            var sid = store.StoreId;
            var connection = this._persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" });
            var dataset = this._persistence.Add(new DatasetEntity { StoreId = sid, ParentId = connection.EntityId, Name = "ds", Query = "select * from T" });
            this._columns = this._persistence.AddEntities(new[] { "FREQ", "UNUSED", "VALUE", "TIME", "DATE" }.Select(name => new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = name }).ToList()).ToList();
            this._mappingSet = this._persistence.Add(new MappingSetEntity { StoreId = sid, ParentId = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_SAMPLE(1.0)", DataSetId = dataset.EntityId, Name = "ms" });
        }

        [Fact]
        public void ComponentMappingsComeBackWithColumnsComponentAndColumnStatus()
        {
            var freq = this.AddMapping("FREQ", null, this._columns[0]);
            this.AddMapping("OBS_VALUE", null, this._columns[2]);
            // A constant mapping with no columns.
            this.AddMapping("OBS_STATUS", "A");
            // A metadata mapping has no Component; it names its attribute through
            // MetadataAttributeSdmxId and reuses the VALUE column that OBS_VALUE also maps.
            var metadata = new ComponentMappingEntity { StoreId = this._store.StoreId, ParentId = this._mappingSet.EntityId, IsMetadata = true, MetadataAttributeSdmxId = "META", Type = ComponentMappingType.Standard.AsMappingStoreType() };
            metadata.SetColumns(new[] { this._columns[2] });
            this._persistence.Add(metadata);
            // This bare transcoding under FREQ is what makes HasTranscoding true for FREQ and
            // marks the FREQ column as Transcoded.
            this._persistence.Add(new TranscodingEntity { StoreId = this._store.StoreId, ParentId = freq.EntityId });

            var mappings = this._retriever.GetEntities<ComponentMappingEntity>(this._store.StoreId, this._mappingSet.QueryForThisParentId(), Detail.Full).ToList();

            // Constant mappings read back with a null default and an empty column list, while
            // mappings without a constant carry the "NaN" default that AddMapping sets.
            Assert.Equal(
                new[] { ("FREQ", (string)null, "NaN", "FREQ", true), ("OBS_STATUS", "A", null, "", false), ("OBS_VALUE", null, "NaN", "VALUE", false) },
                mappings.Where(m => !m.IsMetadata).Select(m => (m.Component.ObjectId, m.ConstantValue, m.DefaultValue, string.Join(",", m.GetColumns().Select(c => c.Name)), m.HasTranscoding())).OrderBy(m => m.Item1));
            Assert.Equal(("META", "VALUE", (Component)null), mappings.Where(m => m.IsMetadata).Select(m => (m.MetadataAttributeSdmxId, m.GetColumns().Single().Name, m.Component)).Single());
            Assert.All(mappings, m => Assert.Equal(ComponentMappingType.Standard, m.Type.AsApiMappingType()));
            // An IdOnly read returns the same ids, in the same order, as the Full read.
            Assert.Equal(mappings.Select(m => m.EntityId), this._retriever.GetEntities<ComponentMappingEntity>(this._store.StoreId, this._mappingSet.QueryForThisParentId(), Detail.IdOnly).Select(m => m.EntityId));
            // columns[0].ParentId is this test's dataset id, so this reads every column of that
            // dataset, keyed by name.
            var status = this._retriever.GetEntities<DataSetColumnEntity>(this._store.StoreId, this._columns[0].ParentId.QueryForThisParentId(), Detail.Full).ToDictionary(c => c.Name, c => c.IsMapped);
            // UNUSED is referenced by no mapping, so it reads back as NotMapped.
            Assert.Equal((ColumnMappingStatus.Transcoded, ColumnMappingStatus.Mapped, ColumnMappingStatus.NotMapped), (status["FREQ"], status["VALUE"], status["UNUSED"]));
        }

        [Fact]
        public void TranscodingsComeBackWithScriptsTimeTranscodingsAndAdvancedTimeTranscoding()
        {
            var sid = this._store.StoreId;
            var (freq, time, date) = (this._columns[0], this._columns[3], this._columns[4]);
            var mapping = this.AddMapping("TIME_PERIOD", null, time);
            // This constant mapping serves only as the duration map of the advanced configuration
            // below.
            var duration = this.AddMapping("OBS_STATUS", "P1D");
            long q1;
            using (var connection = this._store.Database.CreateConnection())
            {
                // Inserts a code item directly and takes its generated key. The rule below refers
                // to the code by this EntityId, and the read-back expects ObjectId "Q1".
                q1 = connection.ExecuteScalar<long>("INSERT INTO ITEM (ID) VALUES ('Q1'); SELECT LAST_INSERT_ID()");
            }

            // Three transcodings hang off the same TIME_PERIOD mapping (script, time and
            // advanced), and they are read back into a dictionary keyed by entity id.
            var script = this._persistence.Add(new TranscodingEntity { StoreId = sid, ParentId = mapping.EntityId, Script = new List<TranscodingScriptEntity> { new TranscodingScriptEntity { Name = "s", Content = "return 1;" } } });
            var rule = new TranscodingRuleEntity { DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { EntityId = q1.ToString() }, LocalCodes = { new LocalCodeEntity { ObjectId = "01", ParentId = time.EntityId } } };
            var timeTranscoding = this._persistence.Add(new TranscodingEntity
            {
                StoreId = sid, ParentId = mapping.EntityId,
                TimeTranscoding = new List<TimeTranscodingEntity>
                {
                    new TimeTranscodingEntity { Frequency = "Q", Year = new TimeTranscoding { Column = time, Start = 0, Length = 4 }, Period = new PeriodTimeTranscoding { Column = time, Start = 4, Length = 2, Rules = { rule } } },
                    new TimeTranscodingEntity { Frequency = "D", IsDateTime = true, DateColumn = date }
                }
            });
            // This configuration applies when the criteria column (FREQ) holds Q, which is the key
            // it is stored under below.
            var configuration = new TimeFormatConfiguration { CriteriaValue = "Q", OutputFormat = TimeFormat.Values.First(f => f.ReadableCode == "QuarterOfYear") };
            var period = new PeriodTimeRelatedColumnInfo { Column = time, Start = 4, Length = 2 };
            period.Rules.Add(new PeriodCodeMap { SdmxPeriodCode = "Q1", LocalPeriodCode = "01" });
            // The arguments are the duration mapping, the start configuration (quarterly, from
            // TIME) and the end configuration (a date, from DATE), matching DurationMap,
            // StartConfig and EndConfig in the read-back.
            configuration.SetConfiguration(duration, new TimeParticleConfiguration { Format = DisseminationDatabaseTimeFormat.Quarterly, Year = new TimeRelatedColumnInfo { Column = time, Length = 4 }, Period = period }, new TimeParticleConfiguration { Format = DisseminationDatabaseTimeFormat.Date, DateColumn = date });
            var advanced = new TranscodingEntity { StoreId = sid, ParentId = mapping.EntityId, AdvancedTimeTranscoding = new TimeTranscodingAdvancedEntity { CriteriaColumn = freq } };
            advanced.AdvancedTimeTranscoding.TimeFormatConfigurations.Add("Q", configuration);
            this._persistence.Add(advanced);

            var read = this._retriever.GetEntities<TranscodingEntity>(sid, mapping.QueryForThisParentId(), Detail.Full).ToDictionary(t => t.EntityId);

            Assert.Equal(("s", "return 1;"), read[script.EntityId].Script.Select(s => (s.Name, s.Content)).Single());
            var times = read[timeTranscoding.EntityId].TimeTranscoding.ToDictionary(t => t.Frequency);
            var q = times["Q"];
            Assert.Equal((time.EntityId, 0, 4, time.EntityId, 4, 2, false), (q.Year.Column.EntityId, q.Year.Start, q.Year.Length, q.Period.Column.EntityId, q.Period.Start, q.Period.Length, q.IsDateTime));
            // The code that was stored by its numeric entity id reads back with ObjectId Q1.
            Assert.Equal(("Q1", "01"), q.Period.Rules.Select(r => (r.DsdCodeEntity.ObjectId, r.LocalCodes.Single().ObjectId)).Single());
            // The daily entry uses only a date column, so its Year and Period read back as null.
            Assert.Equal((true, date.EntityId, null, null), (times["D"].IsDateTime, times["D"].DateColumn.EntityId, times["D"].Year, times["D"].Period));
            var readAdvanced = read[advanced.EntityId].AdvancedTimeTranscoding;
            var readConfiguration = readAdvanced.TimeFormatConfigurations["Q"];
            Assert.Equal((freq.EntityId, "QuarterOfYear", duration.EntityId), (readAdvanced.CriteriaColumn.EntityId, readConfiguration.OutputFormat.ReadableCode, readConfiguration.DurationMap.EntityId));
            var start = readConfiguration.StartConfig;
            // The start configuration never set a Year.Start, so only the year's column and length
            // are checked.
            Assert.Equal((DisseminationDatabaseTimeFormat.Quarterly, time.EntityId, 4, time.EntityId, 4, 2, "Q1=01"), (start.Format, start.Year.Column.EntityId, start.Year.Length, start.Period.Column.EntityId, start.Period.Start, start.Period.Length, string.Join(",", start.Period.Rules.Select(r => r.SdmxPeriodCode + "=" + r.LocalPeriodCode))));
            Assert.Equal((DisseminationDatabaseTimeFormat.Date, date.EntityId), (readConfiguration.EndConfig.Format, readConfiguration.EndConfig.DateColumn.EntityId));
        }

        [Fact]
        public void TemplateMappingsComeBackWithConceptCodelistAndTranscodings()
        {
            using (var connection = this._store.Database.CreateConnection())
            {
                // Each TM_ insert uses LAST_INSERT_ID to point at the TEMPLATE_MAPPING row
                // inserted just before it, so the statements must keep this order. The F row joins
                // concept FREQ and codelist CL_FREQ, while the T row has no item scheme.
                connection.Execute(
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COL_DESC, COMPONENT_ID, COMPONENT_TYPE, CON_ID, ITEM_SCHEME_ID) SELECT 'F', 'freq', 'FREQ', 'Dimension', C.CON_ID, A.ART_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID, ARTEFACT A WHERE I.ID = 'FREQ' AND A.ID = 'CL_FREQ';" +
                    "INSERT INTO TM_TRANSCODING (TEMPLATE_ID, LOCAL_CODE, DSD_CODE) VALUES (LAST_INSERT_ID(), 'AN', 'A');" +
                    "INSERT INTO TEMPLATE_MAPPING (COLUMN_NAME, COMPONENT_ID, COMPONENT_TYPE, CON_ID) SELECT 'T', 'TIME_PERIOD', 'TimeDimension', C.CON_ID FROM CONCEPT C JOIN ITEM I ON I.ITEM_ID = C.CON_ID WHERE I.ID = 'TIME_PERIOD';" +
                    "INSERT INTO TM_TIME_TRANSCODING (TEMPLATE_ID, FREQ, IS_DATE, P_START, P_LENGTH, Y_START, Y_LENGTH) VALUES (LAST_INSERT_ID(), 'Q', 0, 4, 2, 0, 4);");
            }

            var read = this._retriever.GetEntities<TemplateMapping>(this._store.StoreId, EntityQuery.Empty, Detail.Full).ToDictionary(t => t.ColumnName);

            var f = read["F"];
            // The concept URN is resolved through the CS_SAMPLE concept scheme saved by
            // SaveStructures.
            Assert.Equal(("FREQ", "freq", "urn:sdmx:org.sdmx.infomodel.conceptscheme.Concept=TEST:CS_SAMPLE(1.0).FREQ"), (f.ComponentId, f.ColumnDescription, f.ConceptUrn));
            Assert.Equal(("TEST", "CL_FREQ", "1.0"), (f.ItemSchemeId.AgencyId, f.ItemSchemeId.MaintainableId, f.ItemSchemeId.Version));
            Assert.Equal("A", f.Transcodings["AN"]);
            var t = read["T"];
            // The T row has no ITEM_SCHEME_ID, so its item scheme reads back as null.
            Assert.Null(t.ItemSchemeId);
            Assert.Equal(("Q", false, 4, 2, 0, 4), t.TimeTranscoding.Select(x => (x.Frequency, x.IsDateTime, x.Period.Start, x.Period.Length, x.Year.Start, x.Year.Length)).Single());
            // An IdOnly read yields as many template mappings as the Full read.
            Assert.Equal(read.Count, this._retriever.GetEntities<TemplateMapping>(this._store.StoreId, EntityQuery.Empty, Detail.IdOnly).Count());
        }

        /// <summary>
        /// A mapping without a constant gets the default "NaN", and a constant mapping gets a null
        /// default. The columns array may be empty, as it is for constant mappings.
        /// </summary>
        private ComponentMappingEntity AddMapping(string componentId, string constant, params DataSetColumnEntity[] columns)
        {
            var mapping = new ComponentMappingEntity { StoreId = this._store.StoreId, ParentId = this._mappingSet.EntityId, Component = new Component { ObjectId = componentId }, ConstantValue = constant, DefaultValue = constant == null ? "NaN" : null, Type = ComponentMappingType.Standard.AsMappingStoreType() };
            mapping.SetColumns(columns);
            return this._persistence.Add(mapping);
        }
    }
}
