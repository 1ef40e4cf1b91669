// Stand-in for the outside SDMX object model (Org.Sdmxsource): the structure message parser.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Parse
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Util;

    /// <summary>Reads the structures of an SDMX-ML structure message.</summary>
    public interface IStructureParsingManager
    {
        /// <summary>Parses the structure message at <paramref name="dataLocation"/>.</summary>
        /// <param name="dataLocation">The message.</param>
        /// <returns>The structures.</returns>
        ISdmxObjects ParseStructures(IReadableDataLocation dataLocation);
    }
}
