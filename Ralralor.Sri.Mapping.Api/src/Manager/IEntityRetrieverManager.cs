namespace Ralralor.Sri.Mapping.Api.Manager
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Engine;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Retrieves entities of any type from the stores
    /// </summary>
    public interface IEntityRetrieverManager
    {
        /// <summary>
        /// Gets the entities of a type from a store.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail.</param>
        /// <returns>The entities.</returns>
        IEnumerable<TEntity> GetEntities<TEntity>(string storeId, IEntityQuery query, Detail detail)
            where TEntity : IEntity;

        /// <summary>
        /// Gets the retriever engine of a type for a store.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities.</typeparam>
        /// <param name="storeId">The store id.</param>
        /// <returns>The engine.</returns>
        IEntityRetrieverEngine<TEntity> GetRetrieverEngine<TEntity>(string storeId)
            where TEntity : IEntity;
    }
}
