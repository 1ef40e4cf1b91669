// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Query
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A query for structures and those they reference.</summary>
    public interface IRestStructureQuery
    {
        /// <summary>Gets how much of each structure to return.</summary>
        StructureQueryDetail StructureQueryDetail { get; }

        /// <summary>Gets which referenced structures to return.</summary>
        StructureReferenceDetail StructureReferenceDetail { get; }

        /// <summary>Gets the kind of referenced structures for <see cref="StructureReferenceDetailEnumType.Specific"/>, or null.</summary>
        SdmxStructureType SpecificStructureReference { get; }

        /// <summary>Gets the queried structures.</summary>
        IStructureReference StructureReference { get; }

        /// <summary>Gets a value indicating whether only the latest versions are wanted.</summary>
        bool ReturnLatest { get; }
    }
}
