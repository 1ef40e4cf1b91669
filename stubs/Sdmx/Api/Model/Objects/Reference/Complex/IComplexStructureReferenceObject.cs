// Stand-in for the outside SDMX object model (Org.Sdmxsource): a complex structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex
{
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex;

    public interface IComplexStructureReferenceObject
    {
        IComplexTextReference AgencyId { get; }

        IComplexTextReference Id { get; }

        ComplexVersionReferenceCore VersionReference { get; }

        ComplexAnnotationReferenceCore AnnotationReference { get; }

        IComplexTextReference NameReference { get; }
    }
}
