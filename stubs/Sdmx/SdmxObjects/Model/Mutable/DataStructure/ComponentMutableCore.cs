// Stand-in for the outside SDMX object model (Org.Sdmxsource): data structure components under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    /// <summary>A representation under construction.</summary>
    public class RepresentationMutableCore
    {
        /// <summary>Gets or sets the codelist (or concept scheme) of a coded representation.</summary>
        public IStructureReference Representation { get; set; }

        /// <summary>Gets or sets the text type of an uncoded representation.</summary>
        public string TextType { get; set; }
    }

    /// <summary>A component under construction; without an id it takes the concept id.</summary>
    public abstract class ComponentMutableCore : IdentifiableMutableCore
    {
        /// <summary>Gets or sets the concept reference.</summary>
        public IStructureReference ConceptRef { get; set; }

        /// <summary>Gets or sets the local representation.</summary>
        public RepresentationMutableCore Representation { get; set; }
    }

    /// <summary>A dimension under construction.</summary>
    public class DimensionMutableCore : ComponentMutableCore
    {
        /// <summary>Gets or sets a value indicating whether this is the time dimension.</summary>
        public bool TimeDimension { get; set; }

        /// <summary>Gets or sets a value indicating whether this is a measure dimension.</summary>
        public bool MeasureDimension { get; set; }
    }

    /// <summary>A data attribute under construction.</summary>
    public class AttributeMutableCore : ComponentMutableCore
    {
        /// <summary>Gets or sets the assignment status.</summary>
        public string AssignmentStatus { get; set; } = "Conditional";

        /// <summary>Gets or sets the attachment level.</summary>
        public AttributeAttachmentLevel AttachmentLevel { get; set; } = AttributeAttachmentLevel.Observation;

        /// <summary>Gets the dimension ids of a dimension group attachment.</summary>
        public IList<string> DimensionReferences { get; } = new List<string>();
    }

    /// <summary>The primary measure under construction.</summary>
    public class PrimaryMeasureMutableCore : ComponentMutableCore
    {
    }
}
