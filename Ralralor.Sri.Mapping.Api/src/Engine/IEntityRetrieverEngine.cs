namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Retrieves the entities of one type from a store
    /// </summary>
    /// <typeparam name="TEntity">The type of the entities.</typeparam>
    public interface IEntityRetrieverEngine<out TEntity>
    {
        /// <summary>
        /// Gets the entities specified by the <paramref name="query" /> with the <paramref name="detail" />.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail.</param>
        /// <returns>The entities.</returns>
        IEnumerable<TEntity> GetEntities(IEntityQuery query, Detail detail);
    }
}
