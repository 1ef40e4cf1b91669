// Stand-in for the outside SDMX object model (Org.Sdmxsource): a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    public class ComplexStructureReferenceCore : IComplexStructureReferenceObject
    {
        /// <summary>
        /// The stub drops referencedStructureType, descriptionReference and childReference, which
        /// the library's class keeps as properties.
        /// </summary>
        public ComplexStructureReferenceCore(IComplexTextReference agencyId, IComplexTextReference id, ComplexVersionReferenceCore versionReference, SdmxStructureType referencedStructureType, ComplexAnnotationReferenceCore annotationReference, IComplexTextReference nameReference, IComplexTextReference descriptionReference, List<IComplexIdentifiableReferenceObject> childReference)
        {
            this.AgencyId = agencyId;
            this.Id = id;
            this.VersionReference = versionReference;
            this.AnnotationReference = annotationReference;
            this.NameReference = nameReference;
        }

        public IComplexTextReference AgencyId { get; }

        public IComplexTextReference Id { get; }

        public ComplexVersionReferenceCore VersionReference { get; }

        public ComplexAnnotationReferenceCore AnnotationReference { get; }

        public IComplexTextReference NameReference { get; }
    }
}
