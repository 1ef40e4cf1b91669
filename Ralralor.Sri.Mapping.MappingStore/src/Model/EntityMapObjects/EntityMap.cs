using System;
using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects
{
    /// <summary>Maps source entities to their copies by the source entity id.</summary>
    public class EntityMap<T>
        where T : class, IEntity
    {
        private readonly Dictionary<string, T> _targets = new Dictionary<string, T>(StringComparer.Ordinal);

        /// <summary>Records the copy of a source entity.</summary>
        public void Add(T source, T target)
        {
            this._targets[source.EntityId] = target;
        }

        /// <summary>Gets the copy of the source entity with the given id, or <c>null</c>.</summary>
        public T GetTargetEntity(string sourceEntityId)
        {
            return sourceEntityId != null && this._targets.TryGetValue(sourceEntityId, out T target) ? target : null;
        }

        /// <summary>Gets the copy of the source entity, or <c>null</c>.</summary>
        public T GetTargetEntity(T sourceEntity)
        {
            return this.GetTargetEntity(sourceEntity?.EntityId);
        }
    }
}
