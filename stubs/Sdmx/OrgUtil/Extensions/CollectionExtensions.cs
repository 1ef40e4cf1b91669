// Stand-in for the outside SDMX utilities (Org.Sdmxsource.Util.Extensions): collection helpers.
namespace Org.Sdmxsource.Util.Extensions
{
    using System.Collections.Generic;

    public static class CollectionExtensions
    {
        public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
