// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the SDMX period codes per frequency.
namespace Ralralor.Sri.MappingStoreRetrieval.Constants
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Ralralor.Sri.MappingStoreRetrieval.Model;

    /// <summary>The period codes of the frequencies that have periods within a year.</summary>
    public static class PeriodCodelist
    {
        /// <summary>Gets the period codes by frequency code: A1, S1-S2, T1-T3, Q1-Q4, M01-M12, W01-W53, D001-D366.</summary>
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
