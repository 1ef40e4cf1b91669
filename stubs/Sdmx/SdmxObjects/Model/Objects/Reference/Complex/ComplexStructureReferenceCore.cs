// Stand-in for the outside SDMX object model (Org.Sdmxsource): a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    public class ComplexStructureReferenceCore : IComplexStructureReferenceObject
    {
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

        public IComplexTextReference AgencyId { get; }

        public IComplexTextReference Id { get; }

        public ComplexVersionReferenceCore VersionReference { get; }

        public SdmxStructureType ReferencedStructureType { get; }

        public ComplexAnnotationReferenceCore AnnotationReference { get; }

        public IComplexTextReference NameReference { get; }

        public IComplexTextReference DescriptionReference { get; }

        public IList<IComplexIdentifiableReferenceObject> ChildReference { get; }
    }
}
