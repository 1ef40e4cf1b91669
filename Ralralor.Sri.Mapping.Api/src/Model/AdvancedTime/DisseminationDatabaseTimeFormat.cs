namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    /// <summary>
    /// How a point in time is stored in the dissemination database
    /// </summary>
    public enum DisseminationDatabaseTimeFormat
    {
        /// <summary>In one column, in an ISO 8601 compatible form</summary>
        Iso8601Compatible,

        /// <summary>In a date column</summary>
        Date,

        /// <summary>A year</summary>
        Annual,

        /// <summary>A year and a half year</summary>
        Semester,

        /// <summary>A year and a third of a year</summary>
        Trimester,

        /// <summary>A year and a quarter</summary>
        Quarterly,

        /// <summary>A year and a month</summary>
        Monthly,

        /// <summary>A year and a week</summary>
        Weekly
    }
}
