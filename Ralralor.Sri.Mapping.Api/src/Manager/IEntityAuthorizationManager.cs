namespace Ralralor.Sri.Mapping.Api.Manager
{
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Decides whether the current user may change entities; the caller implements it
    /// </summary>
    public interface IEntityAuthorizationManager
    {
        /// <summary>
        /// Determines whether the stored entity may be accessed.
        /// </summary>
        /// <param name="storeId">The store id.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="accessType">The access.</param>
        /// <returns><c>true</c> if allowed.</returns>
        bool CanAccess(string storeId, string entityId, EntityType entityType, AccessType accessType);

        /// <summary>
        /// Determines whether the entity may be accessed.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="accessType">The access.</param>
        /// <returns><c>true</c> if allowed.</returns>
        bool CanAccess(IEntity entity, AccessType accessType);
    }
}
