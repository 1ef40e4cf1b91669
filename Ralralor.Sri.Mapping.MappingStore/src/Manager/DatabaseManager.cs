using System.Configuration;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Gives the database of a store id, from the connection strings of the configuration store
    /// </summary>
    public class DatabaseManager : IMappingStoreManager
    {
        private readonly IConfigurationStoreManager _configurationStoreManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseManager"/> class.
        /// </summary>
        /// <param name="configurationStoreManager">The configuration store.</param>
        public DatabaseManager(IConfigurationStoreManager configurationStoreManager)
        {
            this._configurationStoreManager = configurationStoreManager;
        }

        /// <summary>
        /// Gets the database of a store.
        /// </summary>
        /// <param name="storeId">The store id.</param>
        /// <returns>The database.</returns>
        public Database GetDatabase(string storeId)
        {
            return new Database(this.GetConnectionStringSettings(new DatabaseIdentificationOptions { StoreId = storeId }));
        }

        /// <summary>
        /// Gets the connection string settings of a store.
        /// </summary>
        /// <param name="options">The options naming the store.</param>
        /// <returns>The settings, named by the store id.</returns>
        public ConnectionStringSettings GetConnectionStringSettings(DatabaseIdentificationOptions options)
        {
            return this._configurationStoreManager.GetConnectionStringSettings(options.StoreId);
        }
    }
}
