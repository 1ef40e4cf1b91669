namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The part of time that a dataset column holds
    /// </summary>
    public enum TimeColumnType
    {
        /// <summary>A date</summary>
        Date,

        /// <summary>A period within the year</summary>
        Period,

        /// <summary>A year</summary>
        Year
    }
}
