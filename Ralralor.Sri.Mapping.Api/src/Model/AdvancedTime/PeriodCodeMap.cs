namespace Ralralor.Sri.Mapping.Api.Model.AdvancedTime
{
    /// <summary>
    /// A local period code and the SDMX period code it stands for
    /// </summary>
    public class PeriodCodeMap
    {
        /// <summary>Gets or sets the SDMX period code.</summary>
        public string SdmxPeriodCode { get; set; }

        /// <summary>Gets or sets the local period code.</summary>
        public string LocalPeriodCode { get; set; }
    }
}
