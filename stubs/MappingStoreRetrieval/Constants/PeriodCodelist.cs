// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the SDMX period codes per frequency.
namespace Ralralor.Sri.MappingStoreRetrieval.Constants
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Ralralor.Sri.MappingStoreRetrieval.Model;

    public static class PeriodCodelist
    {
        public static IReadOnlyDictionary<string, PeriodObject> PeriodCodelistIdMap { get; } = new Dictionary<string, PeriodObject>(StringComparer.Ordinal)
        {
            { "A", Create("A", 1, 1) },
            { "S", Create("S", 2, 1) },
            { "T", Create("T", 3, 1) },
            { "Q", Create("Q", 4, 1) },
            { "M", Create("M", 12, 2) },
            { "W", Create("W", 53, 2) },
            { "D", Create("D", 366, 3) },
        };

        private static PeriodObject Create(string prefix, int count, int digits)
        {
            return new PeriodObject(Enumerable.Range(1, count).Select(i => prefix + i.ToString("D" + digits, CultureInfo.InvariantCulture)));
        }
    }
}
