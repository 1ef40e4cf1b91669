// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the mapping store procedures that the engines call.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    /// <summary>The command helpers of the mapping store procedures.</summary>
    public class StoredProcedures
    {
        /// <summary>Gets the helper of INSERT_LOCAL_CODE.</summary>
        public InsertLocalCodeProcedure InsertLocalCode { get; } = new InsertLocalCodeProcedure();

        /// <summary>Gets the helper of UPDATE_TRANSCODING_RULE.</summary>
        public UpdateTranscodingRuleProcedure UpdateTranscodingRule { get; } = new UpdateTranscodingRuleProcedure();
    }
}
