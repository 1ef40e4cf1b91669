// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure with names.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A structure with localised names.</summary>
    public interface INameableObject : IIdentifiableObject
    {
        /// <summary>Gets the names.</summary>
        IList<ITextTypeWrapper> Names { get; }

        /// <summary>Gets the English name, else the first one, or null.</summary>
        string Name { get; }
    }
}
