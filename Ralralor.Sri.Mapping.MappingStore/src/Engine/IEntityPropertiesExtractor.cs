using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Reads the values of an entity's properties
    /// </summary>
    public interface IEntityPropertiesExtractor
    {
        /// <summary>
        /// Gets the values of the properties in <paramref name="propertyNames"/> that <paramref name="entity"/> has.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="propertyNames">The property names.</param>
        /// <returns>The values by property name.</returns>
        IDictionary<string, object> Extract(IEntity entity, IEnumerable<string> propertyNames);
    }
}
