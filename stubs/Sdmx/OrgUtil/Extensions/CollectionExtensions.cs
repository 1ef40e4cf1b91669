// Stand-in for the outside SDMX utilities (Org.Sdmxsource.Util.Extensions): collection helpers.
namespace Org.Sdmxsource.Util.Extensions
{
    using System.Collections.Generic;

    /// <summary>Collection helpers.</summary>
    public static class CollectionExtensions
    {
        /// <summary>Adds every item of <paramref name="items"/> to <paramref name="collection"/>.</summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="collection">The collection to add to.</param>
        /// <param name="items">The items.</param>
        public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
