// Stand-in for the outside SDMX object model (Org.Sdmxsource): a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    /// <summary>Conditions on maintainables of one kind; a null condition matches all.</summary>
    public class ComplexStructureReferenceCore : IComplexStructureReferenceObject
    {
        /// <summary>Initializes a new instance of the <see cref="ComplexStructureReferenceCore"/> class.</summary>
        /// <param name="agencyId">The agency condition.</param>
        /// <param name="id">The id condition.</param>
        /// <param name="versionReference">The version condition.</param>
        /// <param name="referencedStructureType">The kind of the maintainables.</param>
        /// <param name="annotationReference">The annotation condition.</param>
        /// <param name="nameReference">The name condition.</param>
        /// <param name="descriptionReference">The description condition.</param>
        /// <param name="childReference">The conditions on children.</param>
        public ComplexStructureReferenceCore(IComplexTextReference agencyId, IComplexTextReference id, ComplexVersionReferenceCore versionReference, SdmxStructureType referencedStructureType, ComplexAnnotationReferenceCore annotationReference, IComplexTextReference nameReference, IComplexTextReference descriptionReference, List<IComplexIdentifiableReferenceObject> childReference)
        {
            this.ReferencedStructureType = referencedStructureType ?? throw new ArgumentNullException(nameof(referencedStructureType));
            this.AgencyId = agencyId;
            this.Id = id;
            this.VersionReference = versionReference;
            this.AnnotationReference = annotationReference;
            this.NameReference = nameReference;
            this.DescriptionReference = descriptionReference;
            this.ChildReference = childReference;
        }

        /// <inheritdoc />
        public IComplexTextReference AgencyId { get; }

        /// <inheritdoc />
        public IComplexTextReference Id { get; }

        /// <inheritdoc />
        public ComplexVersionReferenceCore VersionReference { get; }

        /// <inheritdoc />
        public SdmxStructureType ReferencedStructureType { get; }

        /// <inheritdoc />
        public ComplexAnnotationReferenceCore AnnotationReference { get; }

        /// <inheritdoc />
        public IComplexTextReference NameReference { get; }

        /// <inheritdoc />
        public IComplexTextReference DescriptionReference { get; }

        /// <inheritdoc />
        public IList<IComplexIdentifiableReferenceObject> ChildReference { get; }
    }
}
