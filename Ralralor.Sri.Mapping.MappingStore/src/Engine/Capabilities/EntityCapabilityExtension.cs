using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Capabilities
{
    /// <summary>Tells what an entity holds</summary>
    public static class EntityCapabilityExtension
    {
        /// <summary>Returns true when <paramref name="entity"/> is given and has an entity id.</summary>
        public static bool HasEntityId(this IEntity entity)
        {
            return !string.IsNullOrWhiteSpace(entity?.EntityId);
        }
    }
}
