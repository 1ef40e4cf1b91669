// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;

    public interface IDataStructureMutableObject : IMaintainableMutableObject
    {
        new IDataStructureObject ImmutableInstance { get; }

        DimensionMutableCore AddDimension(IStructureReference conceptRef, IStructureReference codelistRef);

        DimensionMutableCore AddDimension(DimensionMutableCore dimension);

        AttributeMutableCore AddAttribute(IStructureReference conceptRef, IStructureReference codelistRef);

        PrimaryMeasureMutableCore AddPrimaryMeasure(IStructureReference conceptRef);
    }
}
