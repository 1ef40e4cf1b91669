namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A query for entities; a criteria left null does not filter
    /// </summary>
    public class EntityQuery : IEntityQuery
    {
        /// <summary>Gets a new query without criteria.</summary>
        public static EntityQuery Empty => new EntityQuery();

        /// <inheritdoc />
        public ICriteria<string> EntityId { get; set; }

        /// <inheritdoc />
        public ICriteria<string> ParentId { get; set; }

        /// <inheritdoc />
        public IDictionary<string, ICriteria<string>> AdditionalCriteria { get; } = new Dictionary<string, ICriteria<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds or replaces a criteria.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="criteria">The criteria.</param>
        public void AddAdditionalCriteria(string name, ICriteria<string> criteria)
        {
            this.AdditionalCriteria[name] = criteria;
        }
    }
}
