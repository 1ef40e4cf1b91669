using System.Globalization;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>
    /// Reads and writes the ids of an <see cref="IEntity"/> as the numbers that the mapping store keys are
    /// </summary>
    public static class EntityExtension
    {
        /// <summary>
        /// Gets the entity id as a number.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The entity id.</returns>
        public static long GetEntityId(this IEntity entity)
        {
            return long.Parse(entity.EntityId, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the entity id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="entityId">The entity id.</param>
        public static void SetEntityId(this IEntity entity, long entityId)
        {
            entity.EntityId = entityId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the parent id as a number.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The parent id.</returns>
        public static long GetParentId(this IEntity entity)
        {
            return long.Parse(entity.ParentId, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the parent id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="parentId">The parent id.</param>
        public static void SetParentId(this IEntity entity, long parentId)
        {
            entity.ParentId = parentId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
