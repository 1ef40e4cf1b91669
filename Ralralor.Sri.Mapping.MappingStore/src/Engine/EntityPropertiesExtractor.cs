/*
 * Reads the named properties of an entity by reflection on its runtime type; names it has no
 * public property for are skipped, so the result may hold fewer entries than the names given.
 */
using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Reads the values of an entity's public properties
    /// </summary>
    public class EntityPropertiesExtractor : IEntityPropertiesExtractor
    {
        /// <inheritdoc />
        public IDictionary<string, object> Extract(IEntity entity, IEnumerable<string> propertyNames)
        {
            var values = new Dictionary<string, object>();
            foreach (var name in propertyNames)
            {
                var property = entity.GetType().GetProperty(name);
                if (property != null)
                {
                    // A repeated name throws here, since Dictionary.Add rejects duplicate keys.
                    values.Add(name, property.GetValue(entity));
                }
            }

            return values;
        }
    }
}
