namespace Ralralor.Sri.Mapping.Api.Extension
{
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Builds entity queries
    /// </summary>
    public static class EntityQueryExtension
    {
        /// <summary>
        /// Builds a query for the children of the entity.
        /// </summary>
        /// <param name="entity">The parent entity.</param>
        /// <returns>The query.</returns>
        public static IEntityQuery QueryForThisParentId(this IEntity entity)
        {
            return entity.EntityId.QueryForThisParentId();
        }

        /// <summary>
        /// Builds a query for the entities with the parent id.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <returns>The query.</returns>
        public static IEntityQuery QueryForThisParentId(this string parentId)
        {
            return new EntityQuery { ParentId = new Criteria<string>(OperatorType.Exact, parentId) };
        }

        /// <summary>
        /// Builds a query for the entity with the entity id.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <returns>The query.</returns>
        public static IEntityQuery QueryForThisEntityId(this string entityId)
        {
            return new EntityQuery { EntityId = new Criteria<string>(OperatorType.Exact, entityId) };
        }
    }
}
