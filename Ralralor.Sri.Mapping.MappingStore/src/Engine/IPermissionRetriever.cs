using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Reads the dataflow and category permissions of entities
    /// </summary>
    public interface IPermissionRetriever
    {
        /// <summary>
        /// Sets the permissions of <paramref name="entities"/>, all of one type, by dataflow or category URN.
        /// </summary>
        /// <typeparam name="TPermissionEntity">The entity type.</typeparam>
        /// <param name="entities">The entities.</param>
        void UpdatePermissions<TPermissionEntity>(List<TPermissionEntity> entities)
            where TPermissionEntity : class, IPermissionEntity;
    }
}
