// Stand-in for the outside SDMX object model (Org.Sdmxsource): data structure components under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    public class RepresentationMutableCore
    {
        public IStructureReference Representation { get; set; }
    }

    public abstract class ComponentMutableCore : IdentifiableMutableCore
    {
        public IStructureReference ConceptRef { get; set; }

        public RepresentationMutableCore Representation { get; set; }
    }

    public class DimensionMutableCore : ComponentMutableCore
    {
        public bool TimeDimension { get; set; }

        public bool MeasureDimension { get; set; }
    }

    public class AttributeMutableCore : ComponentMutableCore
    {
    }

    public class PrimaryMeasureMutableCore : ComponentMutableCore
    {
    }
}
