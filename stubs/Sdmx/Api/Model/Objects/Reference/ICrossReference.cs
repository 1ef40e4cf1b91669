// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reference held by a structure.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    /// <summary>A reference from one structure to another.</summary>
    public interface ICrossReference : IStructureReference
    {
        /// <summary>Gets the structure holding the reference.</summary>
        IIdentifiableObject ReferencedFrom { get; }
    }
}
