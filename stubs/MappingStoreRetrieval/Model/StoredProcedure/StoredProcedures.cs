// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the mapping store procedures that the engines call.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.StoredProcedure
{
    public class StoredProcedures
    {
        public InsertLocalCodeProcedure InsertLocalCode { get; } = new InsertLocalCodeProcedure();

        public UpdateTranscodingRuleProcedure UpdateTranscodingRule { get; } = new UpdateTranscodingRuleProcedure();
    }
}
