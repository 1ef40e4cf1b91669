// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the command helper of the procedure INSERT_LOCAL_CODE.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    public class InsertLocalCodeProcedure : ProcedureBase
    {
        public InsertLocalCodeProcedure()
            : base("INSERT_LOCAL_CODE", new Dictionary<string, DbType> { { "p_id", DbType.AnsiString }, { "p_column_id", DbType.Int64 } })
        {
        }

        public DbParameter CreateIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_id");
        }

        public DbParameter CreateColumnIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_column_id");
        }
    }
}
