namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// The dataset columns that hold an already formatted time period and its range
    /// </summary>
    public class TimePreFormattedEntity
    {
        /// <summary>Gets or sets the column with the formatted period.</summary>
        public DataSetColumnEntity OutputColumn { get; set; }

        /// <summary>Gets or sets the column with the start of the period.</summary>
        public DataSetColumnEntity FromColumn { get; set; }

        /// <summary>Gets or sets the column with the end of the period.</summary>
        public DataSetColumnEntity ToColumn { get; set; }
    }
}
