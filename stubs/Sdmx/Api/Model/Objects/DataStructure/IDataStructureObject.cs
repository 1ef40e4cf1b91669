// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure definition.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure
{
    using System.Collections.Generic;

    /// <summary>A data structure definition.</summary>
    public interface IDataStructureObject : IMaintainableObject
    {
        /// <summary>Gets the dimensions in order, the time dimension included.</summary>
        IList<IDimension> Dimensions { get; }

        /// <summary>Gets the time dimension, or null.</summary>
        IDimension TimeDimension { get; }

        /// <summary>Gets the attributes.</summary>
        IList<IAttributeObject> Attributes { get; }

        /// <summary>Gets the primary measure, or null.</summary>
        IPrimaryMeasure PrimaryMeasure { get; }

        /// <summary>Gets the dimensions, attributes and primary measure.</summary>
        IList<IComponent> Components { get; }

        /// <summary>Gets the component with <paramref name="id"/>, or null.</summary>
        /// <param name="id">The component id.</param>
        /// <returns>The component or null.</returns>
        IComponent GetComponent(string id);
    }
}
