namespace Ralralor.Sri.Mapping.Api.Manager
{
    using System.Configuration;

    /// <summary>
    /// The configuration of the stores; the caller implements it
    /// </summary>
    public interface IConfigurationStoreManager
    {
        /// <summary>
        /// Gets the connection string settings of a store.
        /// </summary>
        /// <param name="storeId">The store id.</param>
        /// <returns>The settings, named by the store id.</returns>
        ConnectionStringSettings GetConnectionStringSettings(string storeId);
    }
}
