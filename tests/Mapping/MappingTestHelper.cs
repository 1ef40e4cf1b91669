using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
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
        /// <summary>Saves the sample dataflow and category scheme through the structure stand-ins.</summary>
        public static void SaveStructures(StoreFixture store)
        {
            Save(store, "Sdmx/sample-structures.xml");
            Save(store, "Sdmx/categories.xml");
        }

        /// <summary>Saves the structures of a file under Data through the structure stand-ins.</summary>
        public static void Save(StoreFixture store, string file)
        {
            var structures = new FileInfo(Path.Combine(AppContext.BaseDirectory, "Data", file)).GetSdmxObjects(new StructureParsingManager());
            new MappingStoreManager(store.Settings, new List<ArtefactImportStatus>()).SaveStructures(structures);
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
