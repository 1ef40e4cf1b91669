// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data attribute of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    public interface IAttributeObject : IComponent
    {
    }
}
