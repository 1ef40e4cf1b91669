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

    /// <summary>
    /// A mapping store database. Commands run on a connection of their own, or on the connection and
    /// transaction of a <see cref="ContextWithTransaction"/> when the database was made by one.
    /// </summary>
    public class Database
    {
        private readonly string _connectionString;

        private readonly DbConnection _connection;

        private readonly DbTransaction _transaction;

        /// <summary>Initializes a new instance of the <see cref="Database"/> class.</summary>
        /// <param name="settings">The connection string settings; their name is the store id.</param>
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

        /// <summary>Initializes a new instance of the <see cref="Database"/> class bound to an open connection and its transaction.</summary>
        /// <param name="database">The database.</param>
        /// <param name="connection">The open connection.</param>
        /// <param name="transaction">The transaction.</param>
        internal Database(Database database, DbConnection connection, DbTransaction transaction)
        {
            this._connectionString = database._connectionString;
            this.Name = database.Name;
            this._connection = connection;
            this._transaction = transaction;
        }

        /// <summary>Gets the store id, the name of the database.</summary>
        public string Name { get; }

        /// <summary>Returns the name under which SQL refers to the parameter <paramref name="name"/>.</summary>
        /// <param name="name">The parameter name.</param>
        /// <returns>The name with the provider's prefix.</returns>
        public string BuildParameterName(string name)
        {
            return "@" + name;
        }

        /// <summary>Creates a new connection, not yet open.</summary>
        /// <returns>The connection.</returns>
        public DbConnection CreateConnection()
        {
            return new MySqlConnection(this._connectionString);
        }

        /// <summary>Runs a query and returns its rows as dynamic objects.</summary>
        /// <param name="sql">The SQL.</param>
        /// <param name="param">The parameters, if any.</param>
        /// <param name="caller">The calling member; it names the query and changes nothing.</param>
        /// <returns>The rows.</returns>
        public IEnumerable<dynamic> Query(string sql, object param = null, [CallerMemberName] string caller = null)
        {
            return this.Query<dynamic>(sql, param, caller);
        }

        /// <summary>Runs a query and maps its rows to <typeparamref name="T"/>.</summary>
        /// <typeparam name="T">The row type.</typeparam>
        /// <param name="sql">The SQL.</param>
        /// <param name="param">The parameters, if any.</param>
        /// <param name="caller">The calling member; it names the query and changes nothing.</param>
        /// <returns>The rows.</returns>
        public IEnumerable<T> Query<T>(string sql, object param = null, [CallerMemberName] string caller = null)
        {
            return this.Run((connection, transaction) => connection.Query<T>(sql, param, transaction).ToList());
        }

        /// <summary>Runs the commands in one transaction and returns the first key that they generated.</summary>
        /// <param name="commands">The commands.</param>
        /// <returns>The first generated key, or -1 when none was generated.</returns>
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

        /// <summary>Creates an input parameter named with <see cref="BuildParameterName"/>.</summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="dbType">The type.</param>
        /// <param name="value">The value.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateInParameter(string name, DbType dbType, object value)
        {
            return new MySqlParameter { ParameterName = this.BuildParameterName(name), DbType = dbType, Value = value ?? DBNull.Value };
        }

        /// <summary>Creates a command for <paramref name="sql"/> on an open connection, which the command's disposal ends unless it is the context's.</summary>
        /// <param name="sql">The SQL.</param>
        /// <returns>The command.</returns>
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

        /// <summary>Creates a command for <paramref name="format"/> with the parameters' names put in its place holders.</summary>
        /// <param name="format">The SQL with place holders {0}, {1} ...</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The command.</returns>
        public DbCommand GetSqlStringCommandFormat(string format, params DbParameter[] parameters)
        {
            var command = this.GetSqlStringCommand(string.Format(CultureInfo.InvariantCulture, format, parameters.Select(p => (object)p.ParameterName).ToArray()));
            command.Parameters.AddRange(parameters);
            return command;
        }

        /// <summary>Runs <paramref name="command"/> and returns its reader.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The reader.</returns>
        public IDataReader ExecuteReader(DbCommand command)
        {
            return command.ExecuteReader();
        }

        /// <summary>Runs <paramref name="format"/> with each value passed as a parameter in its place holder.</summary>
        /// <param name="format">The SQL with place holders {0}, {1} ...</param>
        /// <param name="values">The values.</param>
        /// <returns>The number of rows affected.</returns>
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
