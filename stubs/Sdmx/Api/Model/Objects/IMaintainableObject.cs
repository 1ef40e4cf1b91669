// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public interface IMaintainableObject : INameableObject
    {
        string AgencyId { get; }

        string Version { get; }

        TertiaryBool IsFinal { get; }

        bool Stub { get; }

        IList<ICrossReference> CrossReferences { get; }
    }
}
