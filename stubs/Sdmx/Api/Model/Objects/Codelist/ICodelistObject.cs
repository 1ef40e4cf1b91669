// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist
{
    using System.Collections.Generic;

    /// <summary>A codelist.</summary>
    public interface ICodelistObject : IMaintainableObject
    {
        /// <summary>Gets the codes.</summary>
        IList<ICode> Items { get; }
    }
}
