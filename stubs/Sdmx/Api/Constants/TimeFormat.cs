// Stand-in for the outside SDMX object model (Org.Sdmxsource): the SDMX time period formats.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    using System.Collections.Generic;

    /// <summary>An SDMX time period format.</summary>
    public sealed class TimeFormat
    {
        private static readonly TimeFormat[] All =
        {
            new TimeFormat("Year"),
            new TimeFormat("HalfOfYear"),
            new TimeFormat("ThirdOfYear"),
            new TimeFormat("QuarterOfYear"),
            new TimeFormat("Month"),
            new TimeFormat("Week"),
            new TimeFormat("Date"),
            new TimeFormat("Hour"),
            new TimeFormat("DateTime")
        };

        private TimeFormat(string readableCode)
        {
            this.ReadableCode = readableCode;
        }

        /// <summary>Gets all formats.</summary>
        public static IEnumerable<TimeFormat> Values
        {
            get
            {
                return All;
            }
        }

        /// <summary>Gets the name stored for this format, e.g. QuarterOfYear.</summary>
        public string ReadableCode { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.ReadableCode;
        }
    }
}
