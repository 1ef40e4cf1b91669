namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    /// <summary>
    /// Where a part of the time is within a dataset column
    /// </summary>
    public class TimeRelatedColumnInfo
    {
        /// <summary>Gets or sets the column.</summary>
        public DataSetColumnEntity Column { get; set; }

        /// <summary>Gets or sets the start position.</summary>
        public int Start { get; set; }

        /// <summary>Gets or sets the length.</summary>
        public int Length { get; set; }
    }
}
