// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with annotations.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;

    public interface IAnnotableObject
    {
        IList<IAnnotation> Annotations { get; }
    }
}
