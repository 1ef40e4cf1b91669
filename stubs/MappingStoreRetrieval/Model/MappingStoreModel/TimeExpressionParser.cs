// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): reads and writes the TIME_TRANSCODING expression.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class TimeExpressionParser
    {
        public static TimeExpressionEntity CreateExpression(TimeTranscodingEntity model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            var result = new TimeExpressionEntity();
            foreach (var part in (model.Expression ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=');
                if (pair.Length != 2)
                {
                    throw new FormatException("Invalid time transcoding expression part '" + part + "'");
                }

                switch (pair[0].Trim().ToLowerInvariant())
                {
                    case "date":
                        result.IsDateTime = bool.Parse(pair[1].Trim());
                        break;
                    case "year":
                        result.YearStart = ParsePosition(pair[1], 0);
                        result.YearLength = ParsePosition(pair[1], 1);
                        break;
                    case "period":
                        result.PeriodStart = ParsePosition(pair[1], 0);
                        result.PeriodLength = ParsePosition(pair[1], 1);
                        break;
                    default:
                        throw new FormatException("Invalid time transcoding expression part '" + part + "'");
                }
            }

            return result;
        }

        public static string ToExpression(TimeExpressionEntity expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            var parts = new List<string>();
            if (expression.IsDateTime)
            {
                parts.Add("date=true");
            }

            if (expression.YearStart.HasValue || expression.YearLength.HasValue)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "year={0},{1}", expression.YearStart, expression.YearLength));
            }

            if (expression.PeriodStart.HasValue || expression.PeriodLength.HasValue)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "period={0},{1}", expression.PeriodStart, expression.PeriodLength));
            }

            return parts.Count == 0 ? null : string.Join(";", parts);
        }

        private static int? ParsePosition(string value, int index)
        {
            var numbers = value.Split(',');
            if (numbers.Length != 2)
            {
                throw new FormatException("Expected start,length but got '" + value + "'");
            }

            var number = numbers[index].Trim();
            return number.Length == 0 ? null : int.Parse(number, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
