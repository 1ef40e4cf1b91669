// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reference held by a structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    public interface ICrossReference : IStructureReference
    {
    }
}
