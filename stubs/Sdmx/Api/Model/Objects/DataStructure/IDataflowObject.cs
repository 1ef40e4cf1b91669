// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dataflow.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A dataflow.</summary>
    public interface IDataflowObject : IMaintainableObject
    {
        /// <summary>Gets the reference to the data structure, or null for a stub.</summary>
        ICrossReference DataStructureRef { get; }
    }
}
