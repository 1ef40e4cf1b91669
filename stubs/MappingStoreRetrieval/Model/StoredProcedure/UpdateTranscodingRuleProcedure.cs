// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the command helper of the procedure UPDATE_TRANSCODING_RULE.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    public class UpdateTranscodingRuleProcedure : ProcedureBase
    {
        public UpdateTranscodingRuleProcedure()
            : base(
                "UPDATE_TRANSCODING_RULE",
                new Dictionary<string, DbType>
                {
                    { "p_tr_id", DbType.Int64 },
                    { "p_tr_rule_id", DbType.Int64 },
                    { "p_lcd_id", DbType.Int64 },
                    { "p_cd_id", DbType.Int64 },
                    { "p_uncoded_value", DbType.String },
                })
        {
        }

        public DbParameter CreateTrIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_tr_id");
        }

        public DbParameter CreateLcdIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_lcd_id");
        }

        public DbParameter CreateCdIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_cd_id");
        }

        public DbParameter CreateUncodedValueParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_uncoded_value");
        }
    }
}
