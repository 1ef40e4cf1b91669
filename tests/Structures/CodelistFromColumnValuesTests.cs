/*
 * Checks that a codelist built from the local values of a dataset column is saved with one code
 * per value. The test registers a connection, a dataset and two columns through the persistence
 * manager. It then hands a stub value source to CodelistFromColumnValuesEngine and reads the
 * stored codes and their texts back with SQL. The stub records which column entity it was asked
 * about, so the test can see that the engine picked REF_AREA by name from the dataset's columns.
 */
using System.Collections.Generic;
using System.Linq;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Mapping;
using Tests.Store;
using Xunit;

namespace Tests.Structures
{
    public class CodelistFromColumnValuesTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public CodelistFromColumnValuesTests(StoreFixture store) => this._store = store;

        [Fact]
        public void ColumnValuesBecomeTheCodesOfTheSavedCodelist()
        {
            var sid = this._store.StoreId;
            var configuration = new ConfigurationStore(this._store.Settings);
            var databaseManager = new DatabaseManager(configuration);
            var persistence = new EntityPersistenceManager(databaseManager);
            var connection = persistence.Add(new DdbConnectionEntity { StoreId = sid, Name = "ddb" });
            var dataset = persistence.Add(new DatasetEntity { StoreId = sid, ParentId = connection.EntityId, Name = "ds", Query = "select * from T" });
            persistence.AddEntities(new[] { "OBS", "REF_AREA" }.Select(n => new DataSetColumnEntity { StoreId = sid, ParentId = dataset.EntityId, Name = n }).ToList());
            var ddb = new ColumnValues();
            var codelist = new CodelistMutableCore { Id = "CL_AREA", AgencyId = "TEST", Version = "1.0" };
            codelist.AddName("en", "Area");

            // Create returns the key that the query below matches against ART_ID of the stored
            // codelist.
            var key = new CodelistFromColumnValuesEngine(ddb, new EntityRetrieverManager(databaseManager), configuration).Create(sid, dataset.EntityId, "REF_AREA", codelist);

            Assert.Equal("REF_AREA", ddb.Column.Name);
            var codes = this._store.Database.Query<(string, string)>(
                "SELECT I.ID, L.TEXT FROM DSD_CODE D JOIN ITEM I ON I.ITEM_ID = D.LCD_ID JOIN LOCALISED_STRING L ON L.ITEM_ID = I.ITEM_ID JOIN ARTEFACT A ON A.ART_ID = D.CL_ID WHERE A.ID = 'CL_AREA' AND A.ART_ID = @key ORDER BY I.ID",
                new { key });
            // IT is stored with its own id as text because the stub gave it no description, while
            // FR keeps "France"; the join on LOCALISED_STRING means a code without any text would
            // be missing here.
            Assert.Equal(new[] { ("FR", "France"), ("IT", "IT") }, codes);
        }

        /// <summary>
        /// Stands in for the data-set database: it ignores the start and end range and always
        /// returns the same two local codes, one with a description and one without.
        /// </summary>
        private sealed class ColumnValues : IDataSetDataRetrievalManager
        {
            public DataSetColumnEntity Column { get; private set; }

            public IEnumerable<LocalCodeEntity> GetLocalCodesWithDescription(DataSetColumnEntity column, int start, int end)
            {
                // Kept so the test can check which column entity the engine passed in.
                this.Column = column;
                return new[] { new LocalCodeEntity { ObjectId = "FR", Description = "France" }, new LocalCodeEntity { ObjectId = "IT" } };
            }
        }
    }
}
