// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dimension of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    public interface IDimension : IComponent
    {
        bool TimeDimension { get; }

        bool MeasureDimension { get; }
    }
}
