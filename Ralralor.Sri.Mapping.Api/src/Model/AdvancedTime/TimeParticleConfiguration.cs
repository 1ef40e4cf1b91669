namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    /// <summary>
    /// Where a point in time is in the dataset columns, and in which format
    /// </summary>
    public class TimeParticleConfiguration
    {
        /// <summary>Gets or sets the format in the dissemination database.</summary>
        public DisseminationDatabaseTimeFormat Format { get; set; }

        /// <summary>Gets or sets the date column.</summary>
        public DataSetColumnEntity DateColumn { get; set; }

        /// <summary>Gets or sets where the period is.</summary>
        public PeriodTimeRelatedColumnInfo Period { get; set; }

        /// <summary>Gets or sets where the year is.</summary>
        public TimeRelatedColumnInfo Year { get; set; }
    }
}
