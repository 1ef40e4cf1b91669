// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the outcome of saving or deleting a structure.
namespace Ralralor.Sri.MappingStore.Store
{
    public enum ImportMessageStatus
    {
        Success,

        Warning,

        Error
    }
}
