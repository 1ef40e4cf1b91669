// Stand-in for the outside SDMX object model (Org.Sdmxsource): a code of a codelist.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist
{
    /// <summary>A code.</summary>
    public interface ICode : INameableObject
    {
        /// <summary>Gets the id of the parent code, or null.</summary>
        string ParentCode { get; }
    }
}
