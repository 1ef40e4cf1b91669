namespace Ralralor.Sri.Mapping.Api.Manager
{
    /// <summary>
    /// The configuration of the stores; the caller implements it
    /// </summary>
    public interface IConfigurationStoreManager
    {
    }
}
