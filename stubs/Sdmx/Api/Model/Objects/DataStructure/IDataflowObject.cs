// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dataflow.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IDataflowObject : IMaintainableObject
    {
        ICrossReference DataStructureRef { get; }
    }
}
