// Stand-in for the outside SDMX object model (Org.Sdmxsource): the structure message parser.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Parse
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Util;

    public interface IStructureParsingManager
    {
        ISdmxObjects ParseStructures(IReadableDataLocation dataLocation);
    }
}
