// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data attribute of a data structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    public interface IAttributeObject : IComponent
    {
        string AssignmentStatus { get; }

        AttributeAttachmentLevel AttachmentLevel { get; }

        IList<string> DimensionReferences { get; }
    }
}
