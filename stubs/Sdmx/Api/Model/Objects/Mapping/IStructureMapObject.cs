// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure map.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IStructureMapObject : INameableObject
    {
        ICrossReference SourceRef { get; }

        ICrossReference TargetRef { get; }

        IList<IComponentMapObject> Components { get; }
    }
}
