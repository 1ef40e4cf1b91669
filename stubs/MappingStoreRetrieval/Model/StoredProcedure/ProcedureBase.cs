// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a command helper for a mapping store procedure with the output p_pk.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    /// <summary>Creates commands for one stored procedure whose parameters are the inputs given and the output <c>p_pk</c>.</summary>
    public abstract class ProcedureBase
    {
        private const string OutputName = "p_pk";

        private readonly string _procedureName;

        private readonly IDictionary<string, DbType> _inputs;

        /// <summary>Initializes a new instance of the <see cref="ProcedureBase"/> class.</summary>
        /// <param name="procedureName">The procedure name.</param>
        /// <param name="inputs">The input parameter names and types, as the procedure declares them.</param>
        protected ProcedureBase(string procedureName, IDictionary<string, DbType> inputs)
        {
            this._procedureName = procedureName;
            this._inputs = inputs;
        }

        /// <summary>Creates a command for the procedure on <paramref name="database"/> with every input set to NULL and the output added.</summary>
        /// <param name="database">The database.</param>
        /// <returns>The command.</returns>
        public DbCommand CreateCommandWithDefaults(Database database)
        {
            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            var command = database.GetSqlStringCommand(this._procedureName);
            command.CommandType = CommandType.StoredProcedure;
            foreach (var input in this._inputs)
            {
                this.CreateParameter(command, input.Key);
            }

            this.CreateOutputParameter(command);
            return command;
        }

        /// <summary>Returns the output parameter <c>p_pk</c> of <paramref name="command"/>, adding it if missing.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateOutputParameter(DbCommand command)
        {
            return GetOrAdd(command, OutputName, DbType.Int64, ParameterDirection.Output);
        }

        /// <summary>Returns the input parameter <paramref name="name"/> of <paramref name="command"/>, adding it with a NULL value if missing.</summary>
        /// <param name="command">The command.</param>
        /// <param name="name">The parameter name.</param>
        /// <returns>The parameter.</returns>
        protected DbParameter CreateParameter(DbCommand command, string name)
        {
            return GetOrAdd(command, name, this._inputs[name], ParameterDirection.Input);
        }

        private static DbParameter GetOrAdd(DbCommand command, string name, DbType dbType, ParameterDirection direction)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.Parameters.Contains(name))
            {
                return command.Parameters[name];
            }

            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            parameter.Value = DBNull.Value;
            command.Parameters.Add(parameter);
            return parameter;
        }
    }
}
