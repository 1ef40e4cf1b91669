// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;

    /// <summary>A data structure whose members can be set.</summary>
    public interface IDataStructureMutableObject : IMaintainableMutableObject
    {
        /// <summary>Gets the immutable data structure.</summary>
        new IDataStructureObject ImmutableInstance { get; }

        /// <summary>Adds a dimension.</summary>
        /// <param name="conceptRef">The concept; its id is the dimension id.</param>
        /// <param name="codelistRef">The codelist, or null.</param>
        /// <returns>The new dimension.</returns>
        DimensionMutableCore AddDimension(IStructureReference conceptRef, IStructureReference codelistRef);

        /// <summary>Adds a dimension.</summary>
        /// <param name="dimension">The dimension.</param>
        /// <returns>The dimension.</returns>
        DimensionMutableCore AddDimension(DimensionMutableCore dimension);

        /// <summary>Adds a conditional attribute attached to the observation.</summary>
        /// <param name="conceptRef">The concept; its id is the attribute id.</param>
        /// <param name="codelistRef">The codelist, or null.</param>
        /// <returns>The new attribute.</returns>
        AttributeMutableCore AddAttribute(IStructureReference conceptRef, IStructureReference codelistRef);

        /// <summary>Sets the primary measure.</summary>
        /// <param name="conceptRef">The concept.</param>
        /// <returns>The primary measure.</returns>
        PrimaryMeasureMutableCore AddPrimaryMeasure(IStructureReference conceptRef);
    }
}
