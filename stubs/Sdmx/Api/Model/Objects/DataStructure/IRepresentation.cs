// Stand-in for the outside SDMX object model (Org.Sdmxsource): the representation of a component.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IRepresentation
    {
        ICrossReference Representation { get; }
    }
}
