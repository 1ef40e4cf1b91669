// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation condition of a complex structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;

    /// <summary>Conditions on the type, title and text of an annotation; a null condition matches all.</summary>
    public class ComplexAnnotationReferenceCore
    {
        /// <summary>Initializes a new instance of the <see cref="ComplexAnnotationReferenceCore"/> class.</summary>
        /// <param name="typeReference">The type condition.</param>
        /// <param name="titleReference">The title condition.</param>
        /// <param name="textReference">The text condition.</param>
        public ComplexAnnotationReferenceCore(IComplexTextReference typeReference, IComplexTextReference titleReference, IComplexTextReference textReference)
        {
            this.TypeReference = typeReference;
            this.TitleReference = titleReference;
            this.TextReference = textReference;
        }

        /// <summary>Gets the type condition.</summary>
        public IComplexTextReference TypeReference { get; }

        /// <summary>Gets the title condition.</summary>
        public IComplexTextReference TitleReference { get; }

        /// <summary>Gets the text condition.</summary>
        public IComplexTextReference TextReference { get; }
    }
}
