// Stand-in for the outside utility library (Ralralor.Sri.Utils): reading a SQL script by lines and splitting it into statements.
namespace Ralralor.Sri.Utils.Sql
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public static class SqlScriptExtensions
    {
        public static IEnumerable<string> ReadLines(this Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }

        public static IEnumerable<string> SplitStatements(this IEnumerable<string> lines)
        {
            var delimiter = ";";
            var statement = new StringBuilder();
            foreach (var rawLine in lines)
            {
                var line = rawLine.TrimEnd();
                var trimmed = line.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("--", StringComparison.Ordinal))
                {
                    continue;
                }

                if (statement.Length == 0 && trimmed.StartsWith("DELIMITER ", StringComparison.OrdinalIgnoreCase))
                {
                    delimiter = trimmed.Substring(10).Trim();
                    continue;
                }

                var ends = line.EndsWith(delimiter, StringComparison.Ordinal);
                statement.AppendLine(ends ? line.Substring(0, line.Length - delimiter.Length) : line);
                if (ends)
                {
                    var text = statement.ToString().Trim();
                    statement.Clear();
                    if (text.Length > 0)
                    {
                        yield return text;
                    }
                }
            }

            var rest = statement.ToString().Trim();
            if (rest.Length > 0)
            {
                yield return rest;
            }
        }
    }
}
