// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): access to one mapping store database over MySqlConnector and Dapper.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Dapper;
    using MySqlConnector;

    public class Database
    {
        private readonly string _connectionString;

        private readonly DbConnection _connection;

        private readonly DbTransaction _transaction;

        public Database(ConnectionStringSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Commands given no transaction still run in the transaction open on their connection.
            var builder = new MySqlConnectionStringBuilder(settings.ConnectionString) { IgnoreCommandTransaction = true };
            this._connectionString = builder.ConnectionString;
            this.Name = settings.Name;
        }

        internal Database(Database database, DbConnection connection, DbTransaction transaction)
        {
            this._connectionString = database._connectionString;
            this.Name = database.Name;
            this._connection = connection;
            this._transaction = transaction;
        }

        public string Name { get; }

        public string BuildParameterName(string name)
        {
            return "@" + name;
        }

        public DbConnection CreateConnection()
        {
            return new MySqlConnection(this._connectionString);
        }

        public IEnumerable<dynamic> Query(string sql, object param = null, [CallerMemberName] string caller = null)
        {
            return this.Query<dynamic>(sql, param, caller);
        }

        public IEnumerable<T> Query<T>(string sql, object param = null, [CallerMemberName] string caller = null)
        {
            return this.Run((connection, transaction) => connection.Query<T>(sql, param, transaction).ToList());
        }

        public long ExecuteCommandsWithReturnId(IEnumerable<CommandDefinition> commands)
        {
            using (var connection = this.CreateConnection())
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    long id = -1;
                    foreach (var command in commands)
                    {
                        connection.Execute(new CommandDefinition(command.CommandText, command.Parameters, transaction, command.CommandTimeout, command.CommandType));
                        if (id < 0)
                        {
                            var lastId = connection.ExecuteScalar<long>("SELECT LAST_INSERT_ID()", transaction: transaction);
                            id = lastId > 0 ? lastId : -1;
                        }
                    }

                    transaction.Commit();
                    return id;
                }
            }
        }

        public DbParameter CreateInParameter(string name, DbType dbType, object value)
        {
            return new MySqlParameter { ParameterName = this.BuildParameterName(name), DbType = dbType, Value = value ?? DBNull.Value };
        }

        public DbCommand GetSqlStringCommand(string sql)
        {
            DbCommand command;
            if (this._connection != null)
            {
                command = this._connection.CreateCommand();
                command.Transaction = this._transaction;
            }
            else
            {
                var connection = this.CreateConnection();
                connection.Open();
                command = connection.CreateCommand();
                command.Disposed += (sender, args) => connection.Dispose();
            }

            command.CommandText = sql;
            return command;
        }

        public DbCommand GetSqlStringCommandFormat(string format, params DbParameter[] parameters)
        {
            var command = this.GetSqlStringCommand(string.Format(CultureInfo.InvariantCulture, format, parameters.Select(p => (object)p.ParameterName).ToArray()));
            command.Parameters.AddRange(parameters);
            return command;
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            return command.ExecuteReader();
        }

        public int ExecuteNonQueryFormat(string format, params object[] values)
        {
            var parameters = values.Select((value, index) => (DbParameter)new MySqlParameter(this.BuildParameterName("p" + index.ToString(CultureInfo.InvariantCulture)), value ?? DBNull.Value)).ToArray();
            using (var command = this.GetSqlStringCommandFormat(format, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        private T Run<T>(Func<DbConnection, DbTransaction, T> action)
        {
            if (this._connection != null)
            {
                return action(this._connection, this._transaction);
            }

            using (var connection = this.CreateConnection())
            {
                return action(connection, null);
            }
        }
    }
}
