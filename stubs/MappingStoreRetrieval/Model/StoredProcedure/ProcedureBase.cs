// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a command helper for a mapping store procedure with the output p_pk.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public abstract class ProcedureBase
    {
        private const string OutputName = "p_pk";

        private readonly string _procedureName;

        private readonly IDictionary<string, DbType> _inputs;

        protected ProcedureBase(string procedureName, IDictionary<string, DbType> inputs)
        {
            this._procedureName = procedureName;
            this._inputs = inputs;
        }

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

        public DbParameter CreateOutputParameter(DbCommand command)
        {
            return GetOrAdd(command, OutputName, DbType.Int64, ParameterDirection.Output);
        }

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
