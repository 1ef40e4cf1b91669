/*
 * Adds a component mapping in one database context: the COMPONENT_MAPPING row is inserted first,
 * then one link row per column, then a link to either a metadata attribute or a component, and
 * only then is the context completed. A component without an entity id is found by its id among
 * the components of the data structure of the mapping set's dataflow.
 */
using System.Linq;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores component mappings with their columns and their component or metadata attribute
    /// </summary>
    public class ComponentMappingPersistenceEngine : EntityPersistenceEngine<ComponentMappingEntity>
    {
        /// <summary>
        /// Joins mapping set to dataflow to data structure components; {0} and {1} are filled with
        /// the database's parameter names for the mapping set and the component id.
        /// </summary>
        private const string ComponentOfMappingSet = "SELECT C.COMP_ID FROM MAPPING_SET M INNER JOIN DATAFLOW D ON D.DF_ID = M.DF_ID INNER JOIN COMPONENT C ON C.DSD_ID = D.DSD_ID WHERE M.MAP_SET_ID = {0} AND C.ID = {1}";

        /// <summary>Initializes a new instance of the <see cref="ComponentMappingPersistenceEngine"/> class.</summary>
        public ComponentMappingPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
        }

        /// <summary>Adds the mapping with its columns and its component, found by id in the mapping set's data structure when it has no entity id, or metadata attribute.</summary>
        public override long Add(ComponentMappingEntity entity)
        {
            using (var context = new ContextWithTransaction(this._databaseManager.GetDatabase(this._mappingStoreIdentifier)))
            {
                // The key returned here becomes MAP_ID of every link row below, so this insert
                // must come first.
                var mapId = context.Insert("COMPONENT_MAPPING", new { MAP_SET_ID = entity.ParentId, TYPE = entity.Type, CONSTANT = entity.ConstantValue, DEFAULT_VALUE = entity.DefaultValue, IS_METADATA = entity.IsMetadata });
                foreach (var column in entity.GetColumns())
                {
                    context.Insert("COM_COL_MAPPING_COLUMN", new { MAP_ID = mapId, COL_ID = column.EntityId });
                }

                var database = context.DatabaseUnderContext;
                // A metadata mapping gets only the attribute link, even if a component is also
                // set; with neither, no link row is written.
                if (entity.IsMetadata)
                {
                    context.Insert("META_COL_MAPPING_COMPONENT", new { MAP_ID = mapId, SDMX_ID = entity.MetadataAttributeSdmxId });
                }
                else if (entity.Component != null)
                {
                    // Single throws when the data structure has no component with that id, or more
                    // than one, before Complete is reached.
                    var componentId = entity.Component.EntityId ?? database.Query<string>(string.Format(ComponentOfMappingSet, database.BuildParameterName("mappingSet"), database.BuildParameterName("id")), new { mappingSet = entity.ParentId, id = entity.Component.ObjectId }).Single();
                    context.Insert("COM_COL_MAPPING_COMPONENT", new { MAP_ID = mapId, COMP_ID = componentId });
                }

                context.Complete();
                // The entity id is set only after Complete, so a failed add leaves the entity
                // without one.
                entity.SetEntityId(mapId);
                return mapId;
            }
        }
    }
}
