using log4net;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStoreRetrieval
{
    /// <summary>
    /// Extensions of <see cref="Database"/>
    /// </summary>
    public static class DatabaseExtension
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatabaseExtension));

        /// <summary>
        /// Logs that <paramref name="database"/> is about to be used.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>The same database.</returns>
        public static Database UsingLogger(this Database database)
        {
            Log.DebugFormat("Using mapping store {0}", database.Name);
            return database;
        }
    }
}
