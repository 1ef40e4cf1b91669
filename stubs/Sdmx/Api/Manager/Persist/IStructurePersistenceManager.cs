// Stand-in for the outside SDMX object model (Org.Sdmxsource): saving and deleting structures.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Persist
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;

    public interface IStructurePersistenceManager
    {
        void SaveStructure(IMaintainableObject maintainable);

        void SaveStructures(ISdmxObjects objects);

        void DeleteStructures(ISdmxObjects objects);
    }
}
