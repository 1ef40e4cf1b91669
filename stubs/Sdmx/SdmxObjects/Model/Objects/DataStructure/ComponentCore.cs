// Stand-in for the outside SDMX object model (Org.Sdmxsource): the components of a data structure.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference;

    public class RepresentationCore : IRepresentation
    {
        public RepresentationCore(RepresentationMutableCore mutable)
        {
            this.Representation = mutable.Representation != null ? new CrossReferenceImpl(mutable.Representation) : null;
        }

        public ICrossReference Representation { get; }
    }

    public abstract class ComponentCore : IdentifiableCore, IComponent
    {
        protected ComponentCore(ComponentMutableCore mutable, SdmxStructureEnumType structureType, IIdentifiableObject parent)
            : base(mutable, mutable.Id ?? mutable.ConceptRef?.ChildReference?.Id, structureType, parent)
        {
            if (mutable.ConceptRef == null)
            {
                throw new SdmxSemmanticException("Component " + this.Id + " without a concept");
            }

            this.ConceptRef = new CrossReferenceImpl(mutable.ConceptRef);
            this.Representation = mutable.Representation != null ? new RepresentationCore(mutable.Representation) : null;
        }

        public ICrossReference ConceptRef { get; }

        public IRepresentation Representation { get; }

        public bool HasCodedRepresentation()
        {
            return this.Representation?.Representation != null;
        }
    }

    public class DimensionCore : ComponentCore, IDimension
    {
        public DimensionCore(DimensionMutableCore mutable, IDataStructureObject parent)
            : base(mutable, mutable.TimeDimension ? SdmxStructureEnumType.TimeDimension : mutable.MeasureDimension ? SdmxStructureEnumType.MeasureDimension : SdmxStructureEnumType.Dimension, parent)
        {
            this.TimeDimension = mutable.TimeDimension;
            this.MeasureDimension = mutable.MeasureDimension;
        }

        public bool TimeDimension { get; }

        public bool MeasureDimension { get; }
    }

    public class AttributeCore : ComponentCore, IAttributeObject
    {
        public AttributeCore(AttributeMutableCore mutable, IDataStructureObject parent)
            : base(mutable, SdmxStructureEnumType.DataAttribute, parent)
        {
        }
    }

    public class PrimaryMeasureCore : ComponentCore, IPrimaryMeasure
    {
        public PrimaryMeasureCore(PrimaryMeasureMutableCore mutable, IDataStructureObject parent)
            : base(mutable, SdmxStructureEnumType.PrimaryMeasure, parent)
        {
        }
    }
}
