namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// Where a part of the time is within a dataset column
    /// </summary>
    public class TimeTranscoding
    {
        /// <summary>Gets or sets the start position.</summary>
        public int? Start { get; set; }

        /// <summary>Gets or sets the length.</summary>
        public int? Length { get; set; }

        /// <summary>Gets or sets the column.</summary>
        public DataSetColumnEntity Column { get; set; }
    }
}
