// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    /// <summary>A maintainable whose members can be set; <see cref="ImmutableInstance"/> builds the structure.</summary>
    public interface IMaintainableMutableObject
    {
        /// <summary>Gets the kind of structure.</summary>
        SdmxStructureType StructureType { get; }

        /// <summary>Gets or sets the id.</summary>
        string Id { get; set; }

        /// <summary>Gets or sets the agency id.</summary>
        string AgencyId { get; set; }

        /// <summary>Gets or sets the version; null means 1.0.</summary>
        string Version { get; set; }

        /// <summary>Gets or sets whether the structure is final.</summary>
        TertiaryBool FinalStructure { get; set; }

        /// <summary>Gets or sets a value indicating whether this is a stub.</summary>
        bool Stub { get; set; }

        /// <summary>Gets or sets the URL of the full structure of a stub.</summary>
        Uri StructureURL { get; set; }

        /// <summary>Gets the names.</summary>
        IList<ITextTypeWrapper> Names { get; }

        /// <summary>Gets the annotations.</summary>
        IList<AnnotationMutableCore> Annotations { get; }

        /// <summary>Adds a name; a blank value is ignored.</summary>
        /// <param name="locale">The language.</param>
        /// <param name="name">The name.</param>
        void AddName(string locale, string name);

        /// <summary>Adds an annotation.</summary>
        /// <param name="annotation">The annotation.</param>
        void AddAnnotation(AnnotationMutableCore annotation);

        /// <summary>Gets the immutable structure built from the current values.</summary>
        IMaintainableObject ImmutableInstance { get; }
    }
}
