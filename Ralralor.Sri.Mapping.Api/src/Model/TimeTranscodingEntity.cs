namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The time transcoding of one frequency; its parent is the transcoding
    /// </summary>
    public class TimeTranscodingEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeTranscodingEntity"/> class.
        /// </summary>
        public TimeTranscodingEntity()
            : base(EntityType.TimeTranscoding)
        {
        }

        /// <summary>Gets or sets the frequency.</summary>
        public string Frequency { get; set; }

        /// <summary>Gets or sets a value indicating whether the time comes from a date column.</summary>
        public bool IsDateTime { get; set; }

        /// <summary>Gets or sets the date column.</summary>
        public DataSetColumnEntity DateColumn { get; set; }

        /// <summary>Gets or sets where the year is.</summary>
        public TimeTranscoding Year { get; set; }

        /// <summary>Gets or sets where the period is.</summary>
        public PeriodTimeTranscoding Period { get; set; }
    }
}
