// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with an id and a URN.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IIdentifiableObject : IAnnotableObject
    {
        string Id { get; }

        SdmxStructureType StructureType { get; }

        Uri Urn { get; }

        IStructureReference AsReference { get; }

        IIdentifiableObject IdentifiableParent { get; }

        IMaintainableObject MaintainableParent { get; }
    }
}
