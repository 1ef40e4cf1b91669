// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data attribute of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>A data attribute.</summary>
    public interface IAttributeObject : IComponent
    {
        /// <summary>Gets the assignment status, Mandatory or Conditional.</summary>
        string AssignmentStatus { get; }

        /// <summary>Gets the attachment level.</summary>
        AttributeAttachmentLevel AttachmentLevel { get; }

        /// <summary>Gets the ids of the dimensions of a dimension group attachment.</summary>
        IList<string> DimensionReferences { get; }
    }
}
