using Ralralor.Sri.Mapping.Api.Model;
using Org.Sdmxsource.Sdmx.Api.Manager.Persist;
using System.Configuration;
using System.Linq;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.MappingStoreRetrieval.Helper;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Ralralor.Sri.MappingStore.Store.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Imports <see cref="Org.Sdmxsource.Sdmx.Api.Model.Objects.IMaintainableObject"/> from a
    /// <see cref="BundledSdmxArtefactsParser"/> and reports the outcome
    /// as an <see cref="IActionResult"/>
    /// </summary>
    public class BundledSdmxArtefactImporter
    {
        /// <summary>
        /// The artefacts parser
        /// </summary>
        private readonly BundledSdmxArtefactsParser _artefactsParser;

        /// <summary>
        /// Initializes a new instance of the <see cref="BundledSdmxArtefactImporter"/> class.
        /// </summary>
        /// <param name="artefactsParser">The artefacts parser.</param>
        public BundledSdmxArtefactImporter(BundledSdmxArtefactsParser artefactsParser)
        {
            _artefactsParser = artefactsParser;
        }

        /// <summary>
        /// Saves the specified mapping store settings.
        /// </summary>
        /// <param name="mappingStoreSettings">The mapping store settings.</param>
        /// <returns>The <see cref="IActionResult"/></returns>
        public IActionResult Save(ConnectionStringSettings mappingStoreSettings)
        {
            var retrievalManager = new MappingStoreRetrievalManager(new RetrievalEngineContainer(new Database(mappingStoreSettings)));
            var artefactsStatuses = new System.Collections.Generic.List<ArtefactImportStatus>();
            IStructurePersistenceManager structurePersistenceManager = new MappingStoreManager(mappingStoreSettings, artefactsStatuses);
            var artefacts = _artefactsParser.GetSdmxObjects("sdmx");
            foreach (var maintainableObject in artefacts.GetAllMaintainables())
            {
                if (retrievalManager.GetMutableMaintainable(maintainableObject.AsReference, false, true) == null)
                {
                    structurePersistenceManager.SaveStructure(maintainableObject);
                }
            }

            return artefactsStatuses.ToActionsResult();
        }
    }
}
