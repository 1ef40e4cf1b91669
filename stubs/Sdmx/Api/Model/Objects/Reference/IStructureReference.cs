// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reference to a structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    /// <summary>A reference to a maintainable or to an identifiable inside it.</summary>
    public interface IStructureReference : IMaintainableRefObject
    {
        /// <summary>Gets the kind of the referenced structure.</summary>
        SdmxStructureType TargetReference { get; }

        /// <summary>Gets the kind of the maintainable holding the referenced structure.</summary>
        SdmxStructureType MaintainableStructureType { get; }

        /// <summary>Gets the first id below the maintainable, or null.</summary>
        IIdentifiableRefObject ChildReference { get; }

        /// <summary>Gets the URN of the maintainable.</summary>
        Uri MaintainableUrn { get; }

        /// <summary>Gets the URN of the referenced structure.</summary>
        Uri TargetUrn { get; }
    }
}
