namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>
    /// How the time is read for one value of the criteria column
    /// </summary>
    public class TimeFormatConfiguration
    {
        /// <summary>Gets or sets the criteria value.</summary>
        public string CriteriaValue { get; set; }

        /// <summary>Gets or sets the SDMX time format of the output.</summary>
        public TimeFormat OutputFormat { get; set; }

        /// <summary>Gets the mapping of the duration, if any.</summary>
        public ComponentMappingEntity DurationMap { get; private set; }

        /// <summary>Gets where the start of the period is.</summary>
        public TimeParticleConfiguration StartConfig { get; private set; }

        /// <summary>Gets where the end of the period is.</summary>
        public TimeParticleConfiguration EndConfig { get; private set; }

        /// <summary>
        /// Sets the duration mapping and the start and end configurations.
        /// </summary>
        /// <param name="durationMap">The duration mapping, or null.</param>
        /// <param name="start">The start, or null.</param>
        /// <param name="end">The end, or null.</param>
        public void SetConfiguration(ComponentMappingEntity durationMap, TimeParticleConfiguration start, TimeParticleConfiguration end)
        {
            this.DurationMap = durationMap;
            this.StartConfig = start;
            this.EndConfig = end;
        }
    }
}
