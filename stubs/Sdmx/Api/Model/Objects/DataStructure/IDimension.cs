// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dimension of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    /// <summary>A dimension, the time dimension or a measure dimension.</summary>
    public interface IDimension : IComponent
    {
        /// <summary>Gets the 1-based position.</summary>
        int Position { get; }

        /// <summary>Gets a value indicating whether this is the time dimension.</summary>
        bool TimeDimension { get; }

        /// <summary>Gets a value indicating whether this is a measure dimension.</summary>
        bool MeasureDimension { get; }
    }
}
