namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Adds, updates and deletes the entities of one type in a store
    /// </summary>
    /// <typeparam name="TEntity">The type of the entities.</typeparam>
    public interface IEntityPersistenceEngine<TEntity>
    {
        /// <summary>
        /// Updates the entity with the patch.
        /// </summary>
        /// <param name="patchRequest">The patch request.</param>
        /// <param name="entityType">The type of the entity.</param>
        /// <param name="entityId">The entity id.</param>
        void Update(PatchRequest patchRequest, EntityType entityType, string entityId);

        /// <summary>
        /// Adds the entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The entity id of the new entity.</returns>
        long Add(TEntity entity);

        /// <summary>
        /// Adds the entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The entity ids of the new entities.</returns>
        IEnumerable<long> Add(IList<TEntity> entities);

        /// <summary>
        /// Deletes the entity.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="entityType">The type of the entity.</param>
        void Delete(string entityId, EntityType entityType);

        /// <summary>
        /// Deletes the children of one type of the entity.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="childrenEntityType">The type of the children.</param>
        void DeleteChildren(string entityId, EntityType childrenEntityType);

        /// <summary>
        /// Imports the entities read from <paramref name="input"/>, giving them new ids, and writes the results.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <param name="mapping">The ids given to the imported entities and their parents.</param>
        void Import(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping);
    }
}
