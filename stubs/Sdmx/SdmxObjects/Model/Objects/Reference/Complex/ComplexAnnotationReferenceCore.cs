// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    public class ComplexAnnotationReferenceCore
    {
        public ComplexAnnotationReferenceCore(IComplexTextReference typeReference, IComplexTextReference titleReference, IComplexTextReference textReference)
        {
            this.TypeReference = typeReference;
            this.TitleReference = titleReference;
            this.TextReference = textReference;
        }

        public IComplexTextReference TypeReference { get; }

        public IComplexTextReference TitleReference { get; }

        public IComplexTextReference TextReference { get; }
    }
}
