using System;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;

namespace Ralralor.Sdmxsource.Extension.Builder
{
    /// <summary>
    /// Builds a structure set between two dataflows, mapping the components that have the same id.
    /// </summary>
    public class StructureSetBuilder
    {
        /// <summary>
        /// Builds a structure set with one structure map from <paramref name="sourceDataflowRef"/> to
        /// <paramref name="targetDataflowRef"/> that maps each component of the source data structure
        /// to the target component with the same id.
        /// </summary>
        /// <param name="sourceDataflowRef">The source dataflow.</param>
        /// <param name="targetDataflowRef">The target dataflow.</param>
        /// <param name="retrievalManager">Reads the dataflows and their data structures.</param>
        /// <returns>The structure set.</returns>
        /// <exception cref="SdmxNoResultsException">A dataflow or its data structure is not found.</exception>
        public IStructureSetObject Build(IStructureReference sourceDataflowRef, IStructureReference targetDataflowRef, ISdmxObjectRetrievalManager retrievalManager)
        {
            if (sourceDataflowRef == null)
            {
                throw new ArgumentNullException(nameof(sourceDataflowRef));
            }

            if (targetDataflowRef == null)
            {
                throw new ArgumentNullException(nameof(targetDataflowRef));
            }

            if (retrievalManager == null)
            {
                throw new ArgumentNullException(nameof(retrievalManager));
            }

            var sourceStructure = GetDataStructure(sourceDataflowRef, retrievalManager);
            var targetStructure = GetDataStructure(targetDataflowRef, retrievalManager);
            var structureSet = new StructureSetMutableCore
            {
                AgencyId = targetDataflowRef.AgencyId,
                Id = "SS_" + sourceDataflowRef.MaintainableId + "_" + targetDataflowRef.MaintainableId,
                Version = "1.0"
            };
            structureSet.AddName("en", "Built from " + sourceDataflowRef.TargetUrn + " to " + targetDataflowRef.TargetUrn);
            var structureMap = new StructureMapMutableCore
            {
                Id = "SM_" + sourceDataflowRef.MaintainableId + "_" + targetDataflowRef.MaintainableId,
                SourceRef = sourceDataflowRef,
                TargetRef = targetDataflowRef
            };
            foreach (var component in sourceStructure.Components)
            {
                if (targetStructure.GetComponent(component.Id) != null)
                {
                    structureMap.Components.Add(new ComponentMapMutableCore { MapConceptRef = component.Id, MapTargetConceptRef = component.Id });
                }
            }

            structureSet.StructureMapList.Add(structureMap);
            return structureSet.ImmutableInstance;
        }

        /// <summary>
        /// Gets the data structure that <paramref name="structureOrUsage"/> references, itself or through its dataflow.
        /// </summary>
        /// <param name="structureOrUsage">A dataflow or data structure reference.</param>
        /// <param name="retrievalManager">The retrieval manager.</param>
        /// <returns>The data structure.</returns>
        /// <exception cref="SdmxNoResultsException">The dataflow or data structure is not found.</exception>
        internal static IDataStructureObject GetDataStructure(IStructureReference structureOrUsage, ISdmxObjectRetrievalManager retrievalManager)
        {
            var structureRef = structureOrUsage;
            if (structureOrUsage.TargetReference.EnumType == SdmxStructureEnumType.Dataflow)
            {
                structureRef = retrievalManager.GetMaintainableObject<IDataflowObject>(structureOrUsage)?.DataStructureRef;
            }

            var dataStructure = structureRef != null ? retrievalManager.GetMaintainableObject<IDataStructureObject>(structureRef) : null;
            if (dataStructure == null)
            {
                throw new SdmxNoResultsException("Data structure of " + structureOrUsage.TargetUrn + " not found");
            }

            return dataStructure;
        }
    }
}
