/*
 * Keeps per-thread request state: building a scope parses an HTTP Range header in the "values"
 * unit into a start/end pair, readable through the static Range property until Dispose clears it.
 * Record count and last-update time are set and read directly through their properties, and
 * disposal leaves them untouched.
 */
using System;
using System.Net;
using System.Globalization;

namespace Ralralor.Sdmxsource.Extension.Util
{
    public class HeaderScope : IDisposable
    {
        /// <summary>
        /// Each thread has its own copy of these fields, so a scope should be created and disposed
        /// on the same thread.
        /// </summary>
        [ThreadStatic]
        private static int _numberOfStructureRecords;

        [ThreadStatic]
        private static Tuple<long?, long?> _range;

        [ThreadStatic]
        private static DateTime _dataLastUpdate;

        public HeaderScope(WebHeaderCollection headerCollection)
        {
            string range = headerCollection[HttpRequestHeader.Range];
            // With no Range header, _range keeps whatever this thread last stored.
            if (range != null)
            {
                _range = ParseHeaderString(range);
            }
        }

        public static int NumberOfStructureRecords
        {
            get
            {
                return _numberOfStructureRecords;
            }

            set
            {
                _numberOfStructureRecords = value;
            }
        }

        public static Tuple<long?, long?> Range
        {
            get
            {
                return _range;
            }
        }

        public static DateTime DataLastUpdate
        {
            get
            {
                return _dataLastUpdate;
            }

            set
            {
                _dataLastUpdate = value;
            }
        }

        public static string Unit
        {
            get { return "values"; }
        }

        /// <summary>
        /// For example, "values=0-9" gives (0, 9), "values=5-" gives (5, null), and "values=9-0" or
        /// "values=1-2,4-5" give null.
        /// </summary>
        public static Tuple<long?, long?> ParseHeaderString(string header)
        {
            string compactHeader = header.Replace(" ", string.Empty);
            if (compactHeader.IndexOf(Unit + "=", StringComparison.Ordinal) == -1)
            {
                return null;
            }

            string[] splitedHeader = compactHeader.Replace(Unit + "=", "").Split(',');
            if (splitedHeader.Length != 1)
            {
                return null;
            }

            string[] ranges = splitedHeader[0].Split('-');
            if (ranges.Length > 2 || ranges.Length < 1)
            {
                return null;
            }

            long start;
            // A suffix form such as "values=-5" splits into "" and "5", so the start fails to
            // parse and null is returned.
            if (!long.TryParse(ranges[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out start))
            {
                return null;
            }

            long end;
            if (ranges.Length < 2 || !long.TryParse(ranges[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out end))
            {
                return new Tuple<long?, long?>(start, null);
            }

            if (start > end)
            {
                return null;
            }

            return new Tuple<long?, long?>(start, end);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the range is reset, so record count and last-update time carry over to
                // later work on this thread.
                _range = null;
            }
        }
    }
}
