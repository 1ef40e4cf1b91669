// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A structure maintained by an agency under a version.</summary>
    public interface IMaintainableObject : INameableObject
    {
        /// <summary>Gets the agency id.</summary>
        string AgencyId { get; }

        /// <summary>Gets the version.</summary>
        string Version { get; }

        /// <summary>Gets whether the structure is final.</summary>
        TertiaryBool IsFinal { get; }

        /// <summary>Gets a value indicating whether this is a stub without its content.</summary>
        bool Stub { get; }

        /// <summary>Gets the URL of the full structure of a stub, or null.</summary>
        Uri StructureUrl { get; }

        /// <summary>Gets the references from this structure and its children to other structures.</summary>
        IList<ICrossReference> CrossReferences { get; }
    }
}
