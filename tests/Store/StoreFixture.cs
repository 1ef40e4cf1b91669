using System;
using System.Configuration;
using System.Linq;
using MySqlConnector;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Xunit;

// The engines keep process-wide state (HeaderRetrieverEngine.LastHeaderSysId): test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Store
{
    /// <summary>
    /// A mapping store made from the shipped SQL on the server of MAPPINGSTORE_CONNECTION, for one test class; dropped after.
    /// </summary>
    public sealed class StoreFixture : IDisposable
    {
        private readonly string _server;

        public StoreFixture()
        {
            this._server = Environment.GetEnvironmentVariable("MAPPINGSTORE_CONNECTION")
                ?? throw new InvalidOperationException("MAPPINGSTORE_CONNECTION is not set: source tests/db.sh start");
            this.StoreId = "ms_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Execute(this._server, "CREATE DATABASE `" + this.StoreId + "`");
            var builder = new MySqlConnectionStringBuilder(this._server) { Database = this.StoreId };
            this.Settings = new ConnectionStringSettings(this.StoreId, builder.ConnectionString, "MySqlConnector");
            Execute(this.Settings.ConnectionString, new SqlScriptProviderEngine("mysql", new ResourceDataLocationFactory()).GetSqlStatements().ToArray());
            this.Database = new Database(this.Settings);
        }

        /// <summary>Gets the store id, the name of the store's database.</summary>
        public string StoreId { get; }

        /// <summary>Gets the connection string settings of the store, named by its store id.</summary>
        public ConnectionStringSettings Settings { get; }

        /// <summary>Gets the store's database.</summary>
        public Database Database { get; }

        public void Dispose()
        {
            Execute(this._server, "DROP DATABASE IF EXISTS `" + this.StoreId + "`");
        }

        private static void Execute(string connectionString, params string[] statements)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                foreach (var statement in statements)
                {
                    using (var command = new MySqlCommand(statement, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
