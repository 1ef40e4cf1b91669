namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// Where the period is within a dataset column, with the rules from local to period codes
    /// </summary>
    public class PeriodTimeTranscoding : TimeTranscoding
    {
        /// <summary>Gets or sets the rules.</summary>
        public IList<TranscodingRuleEntity> Rules { get; set; } = new List<TranscodingRuleEntity>();
    }
}
