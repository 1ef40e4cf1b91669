// Stand-in for the outside SDMX object model (Org.Sdmxsource): the id path below a maintainable in a reference.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    public interface IIdentifiableRefObject
    {
        string Id { get; }

        IIdentifiableRefObject ChildReference { get; }
    }
}
