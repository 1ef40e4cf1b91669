// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the outcome of saving or deleting a structure.
namespace Ralralor.Sri.MappingStore.Store
{
    /// <summary>The outcome of saving or deleting one structure.</summary>
    public enum ImportMessageStatus
    {
        /// <summary>Done.</summary>
        Success,

        /// <summary>Nothing to do, e.g. the structure is already in the store.</summary>
        Warning,

        /// <summary>Not done.</summary>
        Error
    }
}
