namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// Entities grouped by their type
    /// </summary>
    public class EntitiesByType : Dictionary<EntityType, IList<IEntity>>
    {
        /// <summary>
        /// Gets the entities of a type.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The entities, empty if there are none.</returns>
        public IEnumerable<IEntity> GetEntities(EntityType entityType)
        {
            return this.TryGetValue(entityType, out var entities) ? entities : Enumerable.Empty<IEntity>();
        }
    }
}
