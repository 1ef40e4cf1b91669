using System.Globalization;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>
    /// Extensions of <see cref="ICriteria{T}"/>
    /// </summary>
    public static class CriteriaExtension
    {
        /// <summary>
        /// Converts a criteria on an entity id to one on the id's number.
        /// </summary>
        /// <param name="criteria">The criteria, or null.</param>
        /// <returns>The criteria on the number, or null when <paramref name="criteria"/> is null.</returns>
        public static ICriteria<long?> ValueConvert(this ICriteria<string> criteria)
        {
            if (criteria == null)
            {
                return null;
            }

            long? value = string.IsNullOrWhiteSpace(criteria.Value) ? (long?)null : long.Parse(criteria.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            return new Criteria<long?>(criteria.Operator, value);
        }
    }
}
