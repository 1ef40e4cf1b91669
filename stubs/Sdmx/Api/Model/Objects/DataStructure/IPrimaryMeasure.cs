// Stand-in for the outside SDMX object model (Org.Sdmxsource): the primary measure of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    public interface IPrimaryMeasure : IComponent
    {
    }
}
