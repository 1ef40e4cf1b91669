// Stand-in for the outside SDMX object model (Org.Sdmxsource): a code map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    /// <summary>A map from a source code id to a target code id.</summary>
    public interface IItemMap
    {
        /// <summary>Gets the source id.</summary>
        string SourceId { get; }

        /// <summary>Gets the target id.</summary>
        string TargetId { get; }
    }
}
