// Stand-in for the outside SDMX utilities (Org.Sdmxsource.Util): null and emptiness checks.
namespace Org.Sdmxsource.Util
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ObjectUtil
    {
        public static bool ValidCollection<T>(this IEnumerable<T> collection)
        {
            return collection != null && collection.Any();
        }
    }
}
