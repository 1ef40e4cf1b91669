// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure definition.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using System.Collections.Generic;

    public interface IDataStructureObject : IMaintainableObject
    {
        IList<IDimension> Dimensions { get; }

        IDimension TimeDimension { get; }

        IList<IAttributeObject> Attributes { get; }

        IPrimaryMeasure PrimaryMeasure { get; }

        IList<IComponent> Components { get; }

        IComponent GetComponent(string id);
    }
}
