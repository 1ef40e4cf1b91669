namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// A connection to a dissemination database (DDB)
    /// </summary>
    public interface IConnectionEntity : ISimpleNameableEntity, IPermissionEntity
    {
    }
}
