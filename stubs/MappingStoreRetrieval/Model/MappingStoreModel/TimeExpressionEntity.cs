// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a parsed time transcoding expression.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel
{
    /// <summary>Where the year and period are within their columns, or that the time comes from a date column; a null position means the whole column.</summary>
    public class TimeExpressionEntity
    {
        /// <summary>Gets or sets a value indicating whether the time comes from a date column.</summary>
        public bool IsDateTime { get; set; }

        /// <summary>Gets or sets the start of the year in its column.</summary>
        public int? YearStart { get; set; }

        /// <summary>Gets or sets the length of the year in its column.</summary>
        public int? YearLength { get; set; }

        /// <summary>Gets or sets the start of the period in its column.</summary>
        public int? PeriodStart { get; set; }

        /// <summary>Gets or sets the length of the period in its column.</summary>
        public int? PeriodLength { get; set; }
    }
}
