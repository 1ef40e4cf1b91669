namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    using System.Collections.Generic;

    /// <summary>
    /// Where the period is within a dataset column, with the map from local to SDMX period codes
    /// </summary>
    public class PeriodTimeRelatedColumnInfo : TimeRelatedColumnInfo
    {
        /// <summary>Gets the period code maps.</summary>
        public IList<PeriodCodeMap> Rules { get; } = new List<PeriodCodeMap>();
    }
}
