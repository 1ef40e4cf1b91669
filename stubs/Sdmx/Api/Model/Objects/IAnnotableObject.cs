// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with annotations.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;

    /// <summary>A structure with annotations.</summary>
    public interface IAnnotableObject
    {
        /// <summary>Gets the annotations.</summary>
        IList<IAnnotation> Annotations { get; }
    }
}
