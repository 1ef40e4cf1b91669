// Stand-in for the outside SDMX object model (Org.Sdmxsource): the id path below a maintainable in a reference.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference
{
    /// <summary>One id below a maintainable, with the next id below it.</summary>
    public interface IIdentifiableRefObject
    {
        /// <summary>Gets the id.</summary>
        string Id { get; }

        /// <summary>Gets the reference below this one, or null.</summary>
        IIdentifiableRefObject ChildReference { get; }
    }
}
