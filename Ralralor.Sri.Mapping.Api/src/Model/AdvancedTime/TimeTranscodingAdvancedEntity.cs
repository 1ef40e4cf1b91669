namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    using System.Collections.Generic;

    /// <summary>
    /// An advanced time transcoding: a time format configuration per value of a criteria column
    /// </summary>
    public class TimeTranscodingAdvancedEntity
    {
        /// <summary>Gets or sets the column whose value selects the configuration.</summary>
        public DataSetColumnEntity CriteriaColumn { get; set; }

        /// <summary>Gets the configurations by criteria value.</summary>
        public IDictionary<string, TimeFormatConfiguration> TimeFormatConfigurations { get; } = new Dictionary<string, TimeFormatConfiguration>();
    }
}
