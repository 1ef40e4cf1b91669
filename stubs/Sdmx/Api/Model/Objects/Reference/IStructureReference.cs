// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reference to a structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;

    public interface IStructureReference : IMaintainableRefObject
    {
        SdmxStructureType TargetReference { get; }

        SdmxStructureType MaintainableStructureType { get; }

        IIdentifiableRefObject ChildReference { get; }

        Uri MaintainableUrn { get; }

        Uri TargetUrn { get; }
    }
}
