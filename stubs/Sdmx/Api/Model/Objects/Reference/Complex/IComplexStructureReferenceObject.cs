// Stand-in for the outside SDMX object model (Org.Sdmxsource): a complex structure query.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference.Complex;

    /// <summary>Conditions on the agency, id, version, annotations, name and description of maintainables of one kind; a null condition matches all.</summary>
    public interface IComplexStructureReferenceObject
    {
        /// <summary>Gets the agency condition.</summary>
        IComplexTextReference AgencyId { get; }

        /// <summary>Gets the id condition.</summary>
        IComplexTextReference Id { get; }

        /// <summary>Gets the version condition.</summary>
        ComplexVersionReferenceCore VersionReference { get; }

        /// <summary>Gets the kind of the maintainables.</summary>
        SdmxStructureType ReferencedStructureType { get; }

        /// <summary>Gets the annotation condition.</summary>
        ComplexAnnotationReferenceCore AnnotationReference { get; }

        /// <summary>Gets the name condition.</summary>
        IComplexTextReference NameReference { get; }

        /// <summary>Gets the description condition.</summary>
        IComplexTextReference DescriptionReference { get; }

        /// <summary>Gets the conditions on children, or null.</summary>
        IList<IComplexIdentifiableReferenceObject> ChildReference { get; }
    }
}
