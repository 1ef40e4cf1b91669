// Stand-in for the outside SDMX object model (Org.Sdmxsource): a code map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    public interface IItemMap
    {
        string SourceId { get; }

        string TargetId { get; }
    }
}
