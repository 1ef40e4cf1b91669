namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The entity ids of imported entities, per type, from the source id to the id given in the target store
    /// </summary>
    public class EntityIdMapping
    {
        /// <summary>
        /// The ids per type
        /// </summary>
        private readonly Dictionary<EntityType, Dictionary<string, string>> _ids = new Dictionary<EntityType, Dictionary<string, string>>();

        /// <summary>
        /// Records the target id of a source id.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="sourceId">The source entity id.</param>
        /// <param name="targetId">The target entity id.</param>
        public void Add(EntityType entityType, string sourceId, string targetId)
        {
            if (!this._ids.TryGetValue(entityType, out var ids))
            {
                ids = new Dictionary<string, string>(StringComparer.Ordinal);
                this._ids.Add(entityType, ids);
            }

            ids[sourceId] = targetId;
        }

        /// <summary>
        /// Gets the target id of a source id.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="sourceId">The source entity id.</param>
        /// <returns>The target id, or <paramref name="sourceId"/> when it was not mapped.</returns>
        public string Get(EntityType entityType, string sourceId)
        {
            if (sourceId != null && this._ids.TryGetValue(entityType, out var ids) && ids.TryGetValue(sourceId, out var targetId))
            {
                return targetId;
            }

            return sourceId;
        }
    }
}
