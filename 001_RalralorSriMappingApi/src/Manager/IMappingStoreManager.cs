namespace Ralralor.Sri.Mapping.Api.Manager
{
    /// <summary>
    /// Manages the mapping store databases
    /// </summary>
    public interface IMappingStoreManager
    {
    }
}
