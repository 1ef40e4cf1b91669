// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a parsed time transcoding expression.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel
{
    public class TimeExpressionEntity
    {
        public bool IsDateTime { get; set; }

        public int? YearStart { get; set; }

        public int? YearLength { get; set; }

        public int? PeriodStart { get; set; }

        public int? PeriodLength { get; set; }
    }
}
