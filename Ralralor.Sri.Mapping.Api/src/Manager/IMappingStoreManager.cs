namespace Ralralor.Sri.Mapping.Api.Manager
{
    using System.Configuration;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Manages the mapping store databases
    /// </summary>
    public interface IMappingStoreManager
    {
        /// <summary>Gets the connection string settings of a store, named by its store id.</summary>
        ConnectionStringSettings GetConnectionStringSettings(DatabaseIdentificationOptions options);
    }
}
