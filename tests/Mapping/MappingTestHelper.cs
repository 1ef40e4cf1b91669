using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Dapper;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Tests.Store;

namespace Tests.Mapping
{
    /// <summary>Set-up shared by the mapping tests.</summary>
    internal static class MappingTestHelper
    {
        /// <summary>Saves the sample dataflow through the structure stand-ins and a category scheme, which they do not save, by SQL.</summary>
        public static void SaveStructures(StoreFixture store)
        {
            var structures = new FileInfo(Path.Combine(AppContext.BaseDirectory, "Data", "Sdmx", "sample-structures.xml")).GetSdmxObjects(new StructureParsingManager());
            new MappingStoreManager(store.Settings, new List<ArtefactImportStatus>()).SaveStructures(structures);
            if (store.Database.Query<long>("SELECT COUNT(*) FROM CATEGORY").Single() == 0)
            {
                using (var connection = store.Database.CreateConnection())
                {
                    connection.Execute(
                        "INSERT INTO ARTEFACT (ID, AGENCY, VERSION1, VERSION2, ARTEFACT_TYPE, IS_FINAL) VALUES ('CAT_SAMPLE', 'TEST', 1, 0, 'CategoryScheme', 1);" +
                        "INSERT INTO ITEM (ID) VALUES ('ECO');" +
                        "INSERT INTO CATEGORY (CAT_ID, CAT_SCH_ID) SELECT LAST_INSERT_ID(), ART_ID FROM ARTEFACT WHERE ID = 'CAT_SAMPLE';");
                }
            }
        }
    }

    /// <summary>Gives the connection string settings of one store.</summary>
    internal sealed class ConfigurationStore : IConfigurationStoreManager
    {
        private readonly ConnectionStringSettings _settings;

        public ConfigurationStore(ConnectionStringSettings settings) => this._settings = settings;

        public ConnectionStringSettings GetConnectionStringSettings(string storeId) => storeId == this._settings.Name ? this._settings : null;
    }
}
