// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with names.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public interface INameableObject : IIdentifiableObject
    {
        IList<ITextTypeWrapper> Names { get; }

        string Name { get; }
    }
}
