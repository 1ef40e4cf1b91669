// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Query
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IRestStructureQuery
    {
        StructureQueryDetail StructureQueryDetail { get; }

        StructureReferenceDetail StructureReferenceDetail { get; }

        IStructureReference StructureReference { get; }

        bool ReturnLatest { get; }
    }
}
