using Org.Sdmxsource.Sdmx.Api.Model.Header;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;

namespace Ralralor.Sdmxsource.Extension.Engine
{
    /// <summary>
    /// Reads the SDMX header kept for a dataflow.
    /// </summary>
    public interface IHeaderRetrieverEngine
    {
        /// <summary>
        /// Gets the header of <paramref name="dataflow"/>.
        /// </summary>
        /// <param name="dataflow">The dataflow.</param>
        /// <returns>The header, or null when none is kept.</returns>
        IHeader GetHeader(IDataflowObject dataflow);
    }
}
