namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// A query for entities; a criteria left null does not filter
    /// </summary>
    public interface IEntityQuery
    {
        /// <summary>Gets the criteria on the entity id.</summary>
        ICriteria<string> EntityId { get; }

        /// <summary>Gets the criteria on the parent id.</summary>
        ICriteria<string> ParentId { get; }

        /// <summary>Gets the other criteria by name.</summary>
        IDictionary<string, ICriteria<string>> AdditionalCriteria { get; }
    }
}
