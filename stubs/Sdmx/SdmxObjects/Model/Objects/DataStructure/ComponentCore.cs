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

    /// <summary>The representation of a component.</summary>
    public class RepresentationCore : IRepresentation
    {
        /// <summary>Initializes a new instance of the <see cref="RepresentationCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="component">The component.</param>
        public RepresentationCore(RepresentationMutableCore mutable, IComponent component)
        {
            this.Representation = mutable.Representation != null ? new CrossReferenceImpl(component, mutable.Representation) : null;
            this.TextType = mutable.TextType;
        }

        /// <inheritdoc />
        public ICrossReference Representation { get; }

        /// <inheritdoc />
        public string TextType { get; }
    }

    /// <summary>A component; without an id it takes the id of its concept.</summary>
    public abstract class ComponentCore : IdentifiableCore, IComponent
    {
        /// <summary>Initializes a new instance of the <see cref="ComponentCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="structureType">The kind of component.</param>
        /// <param name="parent">The data structure.</param>
        protected ComponentCore(ComponentMutableCore mutable, SdmxStructureEnumType structureType, IIdentifiableObject parent)
            : base(mutable, mutable.Id ?? mutable.ConceptRef?.ChildReference?.Id, structureType, parent)
        {
            if (mutable.ConceptRef == null)
            {
                throw new SdmxSemmanticException("Component " + this.Id + " without a concept");
            }

            this.ConceptRef = new CrossReferenceImpl(this, mutable.ConceptRef);
            this.Representation = mutable.Representation != null ? new RepresentationCore(mutable.Representation, this) : null;
        }

        /// <inheritdoc />
        public ICrossReference ConceptRef { get; }

        /// <inheritdoc />
        public IRepresentation Representation { get; }

        /// <inheritdoc />
        public bool HasCodedRepresentation()
        {
            return this.Representation?.Representation != null;
        }
    }

    /// <summary>A dimension.</summary>
    public class DimensionCore : ComponentCore, IDimension
    {
        /// <summary>Initializes a new instance of the <see cref="DimensionCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="position">The 1-based position.</param>
        /// <param name="parent">The data structure.</param>
        public DimensionCore(DimensionMutableCore mutable, int position, IDataStructureObject parent)
            : base(mutable, mutable.TimeDimension ? SdmxStructureEnumType.TimeDimension : mutable.MeasureDimension ? SdmxStructureEnumType.MeasureDimension : SdmxStructureEnumType.Dimension, parent)
        {
            this.Position = position;
            this.TimeDimension = mutable.TimeDimension;
            this.MeasureDimension = mutable.MeasureDimension;
        }

        /// <inheritdoc />
        public int Position { get; }

        /// <inheritdoc />
        public bool TimeDimension { get; }

        /// <inheritdoc />
        public bool MeasureDimension { get; }
    }

    /// <summary>A data attribute.</summary>
    public class AttributeCore : ComponentCore, IAttributeObject
    {
        /// <summary>Initializes a new instance of the <see cref="AttributeCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="parent">The data structure.</param>
        public AttributeCore(AttributeMutableCore mutable, IDataStructureObject parent)
            : base(mutable, SdmxStructureEnumType.DataAttribute, parent)
        {
            this.AssignmentStatus = mutable.AssignmentStatus;
            this.AttachmentLevel = mutable.AttachmentLevel;
            this.DimensionReferences = mutable.DimensionReferences.ToList();
        }

        /// <inheritdoc />
        public string AssignmentStatus { get; }

        /// <inheritdoc />
        public AttributeAttachmentLevel AttachmentLevel { get; }

        /// <inheritdoc />
        public IList<string> DimensionReferences { get; }
    }

    /// <summary>The primary measure.</summary>
    public class PrimaryMeasureCore : ComponentCore, IPrimaryMeasure
    {
        /// <summary>Initializes a new instance of the <see cref="PrimaryMeasureCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="parent">The data structure.</param>
        public PrimaryMeasureCore(PrimaryMeasureMutableCore mutable, IDataStructureObject parent)
            : base(mutable, SdmxStructureEnumType.PrimaryMeasure, parent)
        {
        }
    }
}
