// Stand-in for the outside SDMX utilities (Org.Sdmxsource.Util): null and emptiness checks.
namespace Org.Sdmxsource.Util
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Null and emptiness checks.</summary>
    public static class ObjectUtil
    {
        /// <summary>Returns true when <paramref name="collection"/> is not null and has at least one element.</summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <returns>True when it has elements.</returns>
        public static bool ValidCollection<T>(this IEnumerable<T> collection)
        {
            return collection != null && collection.Any();
        }
    }
}
