using System;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Manager.Parse;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Org.Sdmxsource.Sdmx.Util.Objects.Container;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// <see cref="IStructureParsingManager"/> using <see cref="ResourceDataLocationFactory"/>
    /// to parse multiple bundled resources
    /// </summary>
    public class BundledSdmxArtefactsParser
    {
        /// <summary>
        /// The data location factory
        /// </summary>
        private readonly ResourceDataLocationFactory _dataLocationFactory;

        /// <summary>
        /// The parsing manager
        /// </summary>
        private readonly IStructureParsingManager _parsingManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="BundledSdmxArtefactsParser"/> class.
        /// </summary>
        /// <param name="parsingManager">The parsing manager.</param>
        /// <exception cref="System.ArgumentNullException">parsingManager</exception>
        public BundledSdmxArtefactsParser(IStructureParsingManager parsingManager)
        {
            if (parsingManager == null)
            {
                throw new ArgumentNullException("parsingManager");
            }

            this._dataLocationFactory = new ResourceDataLocationFactory();
            this._parsingManager = parsingManager;
        }

        /// <summary>
        /// Gets the <see cref="ISdmxObjects"/>.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>Merged <see cref="ISdmxObjects"/> from all parsed xml files.</returns>
        public ISdmxObjects GetSdmxObjects(string location)
        {
            var resourceStructureObjects = new SdmxObjectsImpl();
            var available = this._dataLocationFactory.GetAvailableResources(location).Where(s => s.EndsWith("xml", StringComparison.OrdinalIgnoreCase));
            foreach (var availableResource in available)
            {
                using (var readable = this._dataLocationFactory.GetDataLocation(availableResource))
                {
                    resourceStructureObjects.Merge(readable.GetSdmxObjects(this._parsingManager));
                }
            }

            return resourceStructureObjects;
        }
    }
}
