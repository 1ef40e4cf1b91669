using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores mapping sets, whose parent id is the URN of their dataflow, with their time pre-formatted columns
    /// </summary>
    public class MappingSetPersistenceEngine : EntityPersistenceEngine<MappingSetEntity>
    {
        private readonly IEntityIdFromUrn _entityIdFromUrn;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingSetPersistenceEngine"/> class.
        /// </summary>
        /// <param name="databaseManager">The database manager.</param>
        /// <param name="updateInfoFactoryManager">The creator of the actions.</param>
        /// <param name="mappingStoreIdentifier">The store id.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entities' values.</param>
        /// <param name="commmandsFromUpdateInfo">The creator of the commands.</param>
        /// <param name="entityIdFromUrn">The finder of the dataflows' keys.</param>
        public MappingSetPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo,
            IEntityIdFromUrn entityIdFromUrn)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
            this._entityIdFromUrn = entityIdFromUrn;
        }

        /// <summary>
        /// Adds the mapping set with its time pre-formatted columns and sets its new entity id.
        /// </summary>
        /// <param name="entity">The mapping set.</param>
        /// <returns>The new entity id.</returns>
        public override long Add(MappingSetEntity entity)
        {
            var entityId = base.Add(entity);
            var timePreFormatted = entity.TimePreFormattedEntity;
            if (timePreFormatted != null)
            {
                this.Execute(null, new UpdateInfoAction
                {
                    SqlStatementType = SqlStatementType.Insert,
                    DataInformationType = DatabaseInformationType.TimePreFormatted,
                    PathAndValues =
                    {
                        { DataColumnInformation.ParentId, entityId },
                        { nameof(timePreFormatted.OutputColumn), timePreFormatted.OutputColumn.EntityId },
                        { nameof(timePreFormatted.FromColumn), timePreFormatted.FromColumn.EntityId },
                        { nameof(timePreFormatted.ToColumn), timePreFormatted.ToColumn.EntityId }
                    }
                });
            }

            return entityId;
        }

        /// <summary>
        /// Creates the insert of the mapping set, with the key of its dataflow.
        /// </summary>
        /// <param name="entity">The mapping set.</param>
        /// <returns>The action.</returns>
        protected override UpdateInfoAction GetInsertAction(MappingSetEntity entity)
        {
            var action = base.GetInsertAction(entity);
            action.PathAndValues[DataColumnInformation.ParentId] = this._entityIdFromUrn.GetEntityId(entity.ParentId);
            return action;
        }

        /// <summary>
        /// Points the dataset and the time pre-formatted columns of an imported mapping set at their new ids.
        /// </summary>
        /// <param name="entity">The mapping set.</param>
        /// <param name="mapping">The new ids.</param>
        protected override void MapIds(MappingSetEntity entity, EntityIdMapping mapping)
        {
            entity.DataSetId = mapping.Get(EntityType.DatasetEntity, entity.DataSetId);
            var timePreFormatted = entity.TimePreFormattedEntity;
            foreach (var column in new[] { timePreFormatted?.OutputColumn, timePreFormatted?.FromColumn, timePreFormatted?.ToColumn }.Where(column => column != null))
            {
                column.EntityId = mapping.Get(EntityType.ColumnDescriptorEntity, column.EntityId);
            }
        }
    }
}
