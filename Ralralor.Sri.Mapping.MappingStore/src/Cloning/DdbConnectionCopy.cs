using System;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    /// <summary>
    /// The ddb connection copy.
    /// </summary>
    internal class DdbConnectionCopy
    {
        /// <summary>
        /// The entity clone helper.
        /// </summary>
        private readonly EntityCloneHelper _entityCloneHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DdbConnectionCopy"/> class.
        /// </summary>
        /// <param name="entityCloneHelper">
        /// The entity clone helper.
        /// </param>
        public DdbConnectionCopy(EntityCloneHelper entityCloneHelper)
        {
            this._entityCloneHelper = entityCloneHelper;
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <param name="entityId">
        /// The entity id.
        /// </param>
        /// <returns>
        /// The <see cref="IConnectionEntity"/>.
        /// </returns>
        public IConnectionEntity Clone(string entityId)
        {
            var sourceConnection = this._entityCloneHelper.RetrieveEntities<IConnectionEntity>(entityId).FirstOrDefault();
            if (sourceConnection == null)
            {
                return null;
            }

            return this.Clone(sourceConnection);
        }

        /// <summary>
        /// The copy.
        /// </summary>
        /// <param name="sourceIConnectionEntity">
        /// The source IConnection Entity.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <returns>
        /// The <see cref="IConnectionEntity"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public IConnectionEntity Copy(IConnectionEntity sourceIConnectionEntity, string targetStoreId)
        {
            if (sourceIConnectionEntity == null)
            {
                throw new ArgumentNullException(nameof(sourceIConnectionEntity));
            }

            return this._entityCloneHelper.CopyAndSaveUniqueName(sourceIConnectionEntity, null, targetStoreId);
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <param name="sourceConnectionEntity">
        /// The source connection entity.
        /// </param>
        /// <returns>
        /// The <see cref="IConnectionEntity"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public IConnectionEntity Clone(IConnectionEntity sourceConnectionEntity)
        {
            if (sourceConnectionEntity == null)
            {
                throw new ArgumentNullException(nameof(sourceConnectionEntity));
            }

            return this._entityCloneHelper.CopyAndSaveUniqueName(sourceConnectionEntity, sourceConnectionEntity.ParentId);
        }
    }
}
