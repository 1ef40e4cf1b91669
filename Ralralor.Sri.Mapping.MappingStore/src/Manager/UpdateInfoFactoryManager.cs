using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Creates the <see cref="UpdateInfoAction"/> that adds, updates or deletes an entity in the table of its type
    /// </summary>
    public class UpdateInfoFactoryManager
    {
        /// <summary>
        /// Creates the insert of <paramref name="entity"/>.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="entityPropertiesExtractor">The extractor of the entity's values.</param>
        /// <returns>The action.</returns>
        public UpdateInfoAction ForInsert(IEntity entity, IEntityPropertiesExtractor entityPropertiesExtractor)
        {
            var action = Create(SqlStatementType.Insert, entity.TypeOfEntity, out var table);
            action.PathAndValues = new Dictionary<string, object>(entityPropertiesExtractor.Extract(entity, table.Columns.Select(column => column.ModelName)));
            return action;
        }

        /// <summary>
        /// Creates the update of the values that <paramref name="patchRequest"/> replaces.
        /// </summary>
        /// <param name="patchRequest">The patch request; a document whose path names no column is left out.</param>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The action.</returns>
        public UpdateInfoAction ForUpdate(PatchRequest patchRequest, EntityType entityType)
        {
            var action = Create(SqlStatementType.Update, entityType, out var table);
            foreach (var document in patchRequest)
            {
                var column = table.Columns.FirstOrDefault(candidate => document.HasPath(candidate.ModelName));
                if (column != null)
                {
                    action.PathAndValues[column.ModelName] = document.Value;
                }
            }

            return action;
        }

        /// <summary>
        /// Creates the delete of an entity, or of the children of <paramref name="parentId"/>.
        /// </summary>
        /// <param name="entityType">The type of the entities deleted.</param>
        /// <param name="parentId">The parent id of the entities deleted, or null to delete by entity id.</param>
        /// <returns>The action.</returns>
        public UpdateInfoAction ForDelete(EntityType entityType, string parentId)
        {
            var action = Create(SqlStatementType.Delete, entityType, out _);
            if (parentId != null)
            {
                action.PathAndValues.Add(DataColumnInformation.ParentId, parentId);
            }

            return action;
        }

        private static UpdateInfoAction Create(SqlStatementType sqlStatementType, EntityType entityType, out DataTableInformation table)
        {
            var informationType = DatabaseMapperManager.GetInformationType(entityType);
            table = new DatabaseMapperManager(informationType).Table;
            return new UpdateInfoAction { SqlStatementType = sqlStatementType, DataInformationType = informationType };
        }
    }
}
