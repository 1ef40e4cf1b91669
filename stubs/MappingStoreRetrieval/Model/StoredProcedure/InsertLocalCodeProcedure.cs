// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the command helper of the procedure INSERT_LOCAL_CODE.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>INSERT_LOCAL_CODE(p_id, p_column_id, OUT p_pk): adds a local code of a column.</summary>
    public class InsertLocalCodeProcedure : ProcedureBase
    {
        /// <summary>Initializes a new instance of the <see cref="InsertLocalCodeProcedure"/> class.</summary>
        public InsertLocalCodeProcedure()
            : base("INSERT_LOCAL_CODE", new Dictionary<string, DbType> { { "p_id", DbType.AnsiString }, { "p_column_id", DbType.Int64 } })
        {
        }

        /// <summary>Returns the parameter p_id, the local code value.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_id");
        }

        /// <summary>Returns the parameter p_column_id, the dataset column.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateColumnIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_column_id");
        }
    }
}
