using System;
using System.Collections.Generic;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;
using Ralralor.Sdmxsource.Extension.Extension;

namespace Ralralor.Sdmxsource.Extension.Builder
{
    /// <summary>
    /// Merges a chain of structure maps into one structure set with one structure map.
    /// </summary>
    public class StructureSetMergeBuilder
    {
        /// <summary>
        /// Builds a structure set with one structure map from the source of the first map of <paramref name="path"/>
        /// to the target of the last. Each component of the source data structure follows the component maps of
        /// the chain (a component without a map in a step keeps its id); the codelist maps met on the way are
        /// composed into one (a code without a map in a step keeps its id).
        /// </summary>
        /// <param name="path">The structure maps in order, as <see cref="StructureMapPathBuilder"/> finds them.</param>
        /// <param name="retrievalManager">Reads the source data structure.</param>
        /// <returns>The merged structure set.</returns>
        /// <exception cref="SdmxNoResultsException">The source data structure is not found.</exception>
        public IStructureSetObject Build(IList<IStructureMapObject> path, ISdmxObjectRetrievalManager retrievalManager)
        {
            if (path == null || path.Count == 0)
            {
                throw new ArgumentException("No structure maps to merge", nameof(path));
            }

            if (retrievalManager == null)
            {
                throw new ArgumentNullException(nameof(retrievalManager));
            }

            var first = path[0];
            var last = path[path.Count - 1];
            var sourceStructure = StructureSetBuilder.GetDataStructure(first.SourceRef, retrievalManager);
            var parents = path.Select(map => map.MaintainableParent).Distinct().ToList();
            var structureSet = new StructureSetMutableCore
            {
                AgencyId = parents[0].AgencyId,
                Id = string.Join("_", parents.Select(parent => parent.Id)),
                Version = "1.0"
            };
            structureSet.AddName("en", "Merged from " + string.Join(", ", path.Select(map => map.Urn)));
            var structureMap = new StructureMapMutableCore
            {
                Id = string.Join("_", path.Select(map => map.Id)),
                SourceRef = first.SourceRef,
                TargetRef = last.TargetRef
            };
            var codelistMapIds = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var component in sourceStructure.Components)
            {
                string targetId = component.Id;
                bool mapped = false;
                var codelistMaps = new List<ICodelistMapObject>();
                foreach (var map in path)
                {
                    var componentMap = map.Components.FirstOrDefault(c => c.MapConceptRef == targetId);
                    if (componentMap == null)
                    {
                        continue;
                    }

                    mapped = true;
                    targetId = componentMap.MapTargetConceptRef;
                    var codelistMap = componentMap.GetCodelistMap();
                    if (codelistMap != null)
                    {
                        codelistMaps.Add(codelistMap);
                    }
                }

                if (mapped)
                {
                    structureMap.Components.Add(new ComponentMapMutableCore
                    {
                        MapConceptRef = component.Id,
                        MapTargetConceptRef = targetId,
                        RepMapRef = codelistMaps.Count > 0 ? AddCodelistMap(structureSet, codelistMaps, codelistMapIds) : null
                    });
                }
            }

            structureSet.StructureMapList.Add(structureMap);
            return structureSet.ImmutableInstance;
        }

        /// <summary>
        /// Adds the composition of <paramref name="codelistMaps"/> to <paramref name="structureSet"/>, once per chain of maps.
        /// </summary>
        /// <param name="structureSet">The merged structure set.</param>
        /// <param name="codelistMaps">The codelist maps in order.</param>
        /// <param name="codelistMapIds">The ids of the composed codelist maps by the URNs of their chains.</param>
        /// <returns>The id of the composed codelist map.</returns>
        private static string AddCodelistMap(StructureSetMutableCore structureSet, IList<ICodelistMapObject> codelistMaps, IDictionary<string, string> codelistMapIds)
        {
            var key = string.Join(" ", codelistMaps.Select(map => map.Urn));
            string id;
            if (codelistMapIds.TryGetValue(key, out id))
            {
                return id;
            }

            id = string.Join("_", codelistMaps.Select(map => map.Id));
            if (structureSet.CodelistMapList.Any(map => map.Id == id))
            {
                id += "_" + (structureSet.CodelistMapList.Count + 1);
            }

            var codes = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var codelistMap in codelistMaps)
            {
                var step = codelistMap.Items.ToDictionary(item => item.SourceId, item => item.TargetId);
                foreach (var sourceId in codes.Keys.ToList())
                {
                    string targetId;
                    if (step.TryGetValue(codes[sourceId], out targetId))
                    {
                        codes[sourceId] = targetId;
                    }
                }

                foreach (var item in step.Where(item => !codes.ContainsKey(item.Key)))
                {
                    codes.Add(item.Key, item.Value);
                }
            }

            var composed = new CodelistMapMutableCore
            {
                Id = id,
                SourceRef = codelistMaps[0].SourceRef,
                TargetRef = codelistMaps[codelistMaps.Count - 1].TargetRef
            };
            composed.AddName("en", string.Join(" + ", codelistMaps.Select(map => map.Name ?? map.Id)));
            foreach (var code in codes)
            {
                composed.Items.Add(new ItemMapCore(code.Key, code.Value));
            }

            structureSet.CodelistMapList.Add(composed);
            codelistMapIds.Add(key, id);
            return id;
        }
    }
}
