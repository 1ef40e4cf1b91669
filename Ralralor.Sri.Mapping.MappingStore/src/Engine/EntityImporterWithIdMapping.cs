using System;
using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Adds the entities of a streaming reader under new ids and records each new id
    /// </summary>
    public class EntityImporterWithIdMapping
    {
        /// <summary>
        /// Imports the entities of <paramref name="input"/>.
        /// </summary>
        /// <typeparam name="TEntity">The entity type.</typeparam>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The writer of each imported entity or failed status, or null.</param>
        /// <param name="mapping">The ids given so far; the new ones are added.</param>
        /// <param name="add">Adds an entity and returns its new id.</param>
        /// <param name="mapIds">Points an entity's references at the new ids before it is added; false skips it.</param>
        /// <returns>The status of each entity.</returns>
        public List<StatusType> Import<TEntity>(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping, Func<TEntity, long> add, Func<IEntity, EntityIdMapping, IEntityStreamingWriter, bool> mapIds)
            where TEntity : IEntity
        {
            var status = new List<StatusType>();
            while (input.MoveToNextEntity())
            {
                var entityWithResult = input.CurrentEntity;
                if (entityWithResult.Status != StatusType.Success)
                {
                    responseWriter?.WriteStatus(entityWithResult.Status, entityWithResult.Message);
                    status.Add(entityWithResult.Status);
                    continue;
                }

                var entity = entityWithResult.Entity;
                if (!mapIds(entity, mapping, responseWriter))
                {
                    status.Add(StatusType.Error);
                    continue;
                }

                var sourceId = entity.EntityId;
                var entityId = add((TEntity)entity);
                entity.SetEntityId(entityId);
                if (sourceId != null)
                {
                    mapping.Add(entity.TypeOfEntity, sourceId, entity.EntityId);
                }

                responseWriter?.Write(entity);
                status.Add(StatusType.Success);
            }

            return status;
        }
    }
}
