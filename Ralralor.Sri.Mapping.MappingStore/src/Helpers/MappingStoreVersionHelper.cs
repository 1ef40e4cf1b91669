using System;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Helpers
{
    /// <summary>
    /// Tells the version of a mapping store
    /// </summary>
    public static class MappingStoreVersionHelper
    {
        /// <summary>Returns whether the DB_VERSION of the store is 5.3.</summary>
        public static bool IsVersion53(IMappingStoreManager mappingStoreManager, string storeId)
        {
            var database = new Database(mappingStoreManager.GetConnectionStringSettings(new DatabaseIdentificationOptions { StoreId = storeId }));
            var version = Version.Parse(database.Query<string>("SELECT VERSION FROM DB_VERSION").First());
            return version.Major == 5 && version.Minor == 3;
        }
    }
}
