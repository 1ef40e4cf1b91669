// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>A map from the components of one structure (or dataflow) to those of another.</summary>
    public interface IStructureMapObject : INameableObject
    {
        /// <summary>Gets the source structure or dataflow.</summary>
        ICrossReference SourceRef { get; }

        /// <summary>Gets the target structure or dataflow.</summary>
        ICrossReference TargetRef { get; }

        /// <summary>Gets the component maps.</summary>
        IList<IComponentMapObject> Components { get; }
    }
}
