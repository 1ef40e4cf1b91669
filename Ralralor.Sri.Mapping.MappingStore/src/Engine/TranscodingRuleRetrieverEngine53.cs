using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Retrieves transcoding rules from a 5.3 store, whose rules have no uncoded value
    /// </summary>
    public class TranscodingRuleRetrieverEngine53 : TranscodingRuleRetrieverEngine
    {
        /// <summary>Initializes a new instance of the <see cref="TranscodingRuleRetrieverEngine53"/> class.</summary>
        public TranscodingRuleRetrieverEngine53(Database database)
            : base(database, "NULL")
        {
        }
    }
}
