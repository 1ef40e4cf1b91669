// Stand-in for the outside SDMX object model (Org.Sdmxsource): the SDMX time period formats.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    using System.Collections.Generic;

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

        public static IEnumerable<TimeFormat> Values
        {
            get
            {
                return All;
            }
        }

        public string ReadableCode { get; }

        public override string ToString()
        {
            return this.ReadableCode;
        }
    }
}
