using System;
using System.Collections.Generic;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Ralralor.Sdmxsource.Extension.Extension;

namespace Ralralor.Sdmxsource.Extension.Builder
{
    /// <summary>
    /// Finds a chain of structure maps that leads from one dataflow to another.
    /// </summary>
    public class StructureMapPathBuilder
    {
        /// <summary>
        /// Finds the shortest chain of structure maps, taken from any of <paramref name="structureSets"/>,
        /// whose first map starts at <paramref name="sourceDataflow"/> (or its data structure), whose last map
        /// ends at <paramref name="targetDataflow"/> (or its data structure), and where each map starts
        /// at the structure the one before it ends at.
        /// </summary>
        /// <param name="structureSets">The structure sets.</param>
        /// <param name="sourceDataflow">The source dataflow.</param>
        /// <param name="targetDataflow">The target dataflow.</param>
        /// <returns>The structure maps in order.</returns>
        /// <exception cref="SdmxNoResultsException">No chain leads from the source to the target.</exception>
        public IList<IStructureMapObject> BuildStructureMapPathCrossSet(
            IEnumerable<IStructureSetObject> structureSets,
            IDataflowObject sourceDataflow,
            IDataflowObject targetDataflow)
        {
            if (structureSets == null)
            {
                throw new ArgumentNullException(nameof(structureSets));
            }

            if (sourceDataflow == null)
            {
                throw new ArgumentNullException(nameof(sourceDataflow));
            }

            if (targetDataflow == null)
            {
                throw new ArgumentNullException(nameof(targetDataflow));
            }

            var structureMaps = structureSets.SelectMany(set => set.StructureMapList).ToList();

            // breadth first, so that the first chain reaching the target is a shortest one
            var previous = new Dictionary<IStructureMapObject, IStructureMapObject>();
            var pending = new Queue<IStructureMapObject>();
            foreach (var start in structureMaps.Where(map => sourceDataflow.IsStructureOrUsageMatch(map.SourceRef)))
            {
                previous[start] = null;
                pending.Enqueue(start);
            }

            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                if (targetDataflow.IsStructureOrUsageMatch(current.TargetRef))
                {
                    var path = new List<IStructureMapObject>();
                    for (var map = current; map != null; map = previous[map])
                    {
                        path.Insert(0, map);
                    }

                    return path;
                }

                foreach (var next in structureMaps.Where(map => !previous.ContainsKey(map) && Equals(map.SourceRef.TargetUrn, current.TargetRef.TargetUrn)))
                {
                    previous[next] = current;
                    pending.Enqueue(next);
                }
            }

            throw new SdmxNoResultsException(
                "No structure map path found from " + sourceDataflow.Urn + " to " + targetDataflow.Urn);
        }
    }
}
