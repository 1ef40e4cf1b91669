// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with an id and a URN.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A structure with an id and a URN.</summary>
    public interface IIdentifiableObject : IAnnotableObject
    {
        /// <summary>Gets the id.</summary>
        string Id { get; }

        /// <summary>Gets the kind of structure.</summary>
        SdmxStructureType StructureType { get; }

        /// <summary>Gets the URN.</summary>
        Uri Urn { get; }

        /// <summary>Gets a reference to this structure.</summary>
        IStructureReference AsReference { get; }

        /// <summary>Gets the identifiable holding this one, or null for a maintainable.</summary>
        IIdentifiableObject IdentifiableParent { get; }

        /// <summary>Gets the maintainable holding this structure (itself for a maintainable).</summary>
        IMaintainableObject MaintainableParent { get; }
    }
}
