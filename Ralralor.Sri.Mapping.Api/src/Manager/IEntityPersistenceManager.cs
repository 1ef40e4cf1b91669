namespace Ralralor.Sri.Mapping.Api.Manager
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Engine;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Stores entities of any type in the stores
    /// </summary>
    public interface IEntityPersistenceManager
    {
        /// <summary>
        /// Adds the entity to its store.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <param name="entity">The entity.</param>
        /// <returns>The entity with its new entity id.</returns>
        TEntity Add<TEntity>(TEntity entity)
            where TEntity : IEntity;

        /// <summary>
        /// Adds the entities to their store.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities.</typeparam>
        /// <param name="entities">The entities.</param>
        /// <returns>The entities with their new entity ids.</returns>
        IEnumerable<TEntity> AddEntities<TEntity>(IList<TEntity> entities)
            where TEntity : IEntity;

        /// <summary>
        /// Gets the persistence engine of a type for a store.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <returns>The engine.</returns>
        IEntityPersistenceEngine<TEntity> GetEngine<TEntity>(string storeId)
            where TEntity : IEntity;
    }
}
