// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the command helper of the procedure UPDATE_TRANSCODING_RULE.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>UPDATE_TRANSCODING_RULE(p_tr_id, p_tr_rule_id, p_lcd_id, p_cd_id, p_uncoded_value, OUT p_pk): adds or replaces a transcoding rule.</summary>
    public class UpdateTranscodingRuleProcedure : ProcedureBase
    {
        /// <summary>Initializes a new instance of the <see cref="UpdateTranscodingRuleProcedure"/> class.</summary>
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

        /// <summary>Returns the parameter p_tr_id, the transcoding.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateTrIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_tr_id");
        }

        /// <summary>Returns the parameter p_lcd_id, the local code.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateLcdIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_lcd_id");
        }

        /// <summary>Returns the parameter p_cd_id, the DSD code.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateCdIdParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_cd_id");
        }

        /// <summary>Returns the parameter p_uncoded_value, the uncoded value.</summary>
        /// <param name="command">The command.</param>
        /// <returns>The parameter.</returns>
        public DbParameter CreateUncodedValueParameter(DbCommand command)
        {
            return this.CreateParameter(command, "p_uncoded_value");
        }
    }
}
