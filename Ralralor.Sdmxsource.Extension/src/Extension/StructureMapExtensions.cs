using System;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

namespace Ralralor.Sdmxsource.Extension.Extension
{
    /// <summary>
    /// Extensions that follow the references of structure and component maps.
    /// </summary>
    public static class StructureMapExtensions
    {
        /// <summary>
        /// Returns true when <paramref name="structureOrUsage"/> references <paramref name="dataflow"/> itself or its data structure.
        /// </summary>
        /// <param name="dataflow">The dataflow.</param>
        /// <param name="structureOrUsage">The source or target of a structure map.</param>
        /// <returns>True on a match.</returns>
        public static bool IsStructureOrUsageMatch(this IDataflowObject dataflow, IStructureReference structureOrUsage)
        {
            if (dataflow == null)
            {
                throw new ArgumentNullException(nameof(dataflow));
            }

            if (structureOrUsage == null)
            {
                throw new ArgumentNullException(nameof(structureOrUsage));
            }

            switch (structureOrUsage.TargetReference.EnumType)
            {
                case SdmxStructureEnumType.Dataflow:
                    return Equals(dataflow.Urn, structureOrUsage.TargetUrn);
                case SdmxStructureEnumType.Dsd:
                    return dataflow.DataStructureRef != null && Equals(dataflow.DataStructureRef.TargetUrn, structureOrUsage.TargetUrn);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the codelist map that <paramref name="componentMap"/> names, from the structure set holding it.
        /// </summary>
        /// <param name="componentMap">The component map; null for a component without one.</param>
        /// <returns>The codelist map, or null when there is no component map or it names none.</returns>
        public static ICodelistMapObject GetCodelistMap(this IComponentMapObject componentMap)
        {
            if (componentMap?.RepMapRef == null)
            {
                return null;
            }

            var structureSet = (IStructureSetObject)componentMap.StructureMap.MaintainableParent;
            return structureSet.CodelistMapList.FirstOrDefault(map => map.Id == componentMap.RepMapRef);
        }
    }
}
