using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores the properties of a dataset; they have no values of their own to store
    /// </summary>
    public class DatasetPropertyPersistenceEngine : EntityPersistenceEngine<DatasetPropertyEntity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatasetPropertyPersistenceEngine"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="updateInfoFactoryManager">The creator of the actions.</param>
        /// <param name="mappingStoreIdentifier">The store id.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entities' values.</param>
        /// <param name="commmandsFromUpdateInfo">The creator of the commands.</param>
        public DatasetPropertyPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
        }

        /// <summary>
        /// Adds the properties of a dataset: nothing to write.
        /// </summary>
        /// <param name="entity">The properties; their entity id is the dataset's.</param>
        /// <returns>The dataset's entity id.</returns>
        public override long Add(DatasetPropertyEntity entity)
        {
            return entity.GetEntityId();
        }
    }
}
