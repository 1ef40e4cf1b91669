// Stand-in for the outside SDMX object model (Org.Sdmxsource): a codelist under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist
{
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;

    /// <summary>A codelist whose members can be set.</summary>
    public interface ICodelistMutableObject : IMaintainableMutableObject
    {
        /// <summary>Gets the immutable codelist.</summary>
        new ICodelistObject ImmutableInstance { get; }

        /// <summary>Adds a code with an English name.</summary>
        /// <param name="id">The code id.</param>
        /// <param name="name">The name.</param>
        /// <returns>The new code.</returns>
        CodeMutableCore CreateItem(string id, string name);
    }
}
