// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): saving and deleting structures in the mapping store tables.
namespace Ralralor.Sri.MappingStore.Store.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.Common;
    using System.Linq;
    using Dapper;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Manager.Persist;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Ralralor.Sri.MappingStore.Store.Model;
    using Ralralor.Sri.MappingStoreRetrieval.Helper;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public class MappingStoreManager : IStructurePersistenceManager
    {
        private const string ItemIdsSql = "SELECT LCD_ID FROM DSD_CODE WHERE CL_ID = @artId UNION ALL SELECT CON_ID FROM CONCEPT WHERE CON_SCH_ID = @artId "
            + "UNION ALL SELECT CAT_ID FROM CATEGORY WHERE CAT_SCH_ID = @artId UNION ALL SELECT SM_ID FROM STRUCTURE_MAP WHERE SS_ID = @artId "
            + "UNION ALL SELECT CLM_ID FROM CODELIST_MAP WHERE SS_ID = @artId";

        private const string UsersSql = "SELECT COUNT(*) FROM (SELECT DSD_ID AS OWNER_ID FROM COMPONENT WHERE CL_ID = @artId "
            + "UNION ALL SELECT C.DSD_ID FROM COMPONENT C INNER JOIN CONCEPT K ON K.CON_ID = C.CON_ID WHERE K.CON_SCH_ID = @artId "
            + "UNION ALL SELECT DF_ID FROM DATAFLOW WHERE DSD_ID = @artId "
            + "UNION ALL SELECT SS_ID FROM STRUCTURE_MAP WHERE SOURCE_ID = @artId OR TARGET_ID = @artId "
            + "UNION ALL SELECT SS_ID FROM CODELIST_MAP WHERE SOURCE_CL_ID = @artId OR TARGET_CL_ID = @artId) U WHERE U.OWNER_ID <> @artId";

        private static readonly SdmxStructureEnumType[] StoredTypes =
        {
            SdmxStructureEnumType.CodeList, SdmxStructureEnumType.ConceptScheme, SdmxStructureEnumType.CategoryScheme, SdmxStructureEnumType.Dsd, SdmxStructureEnumType.Dataflow, SdmxStructureEnumType.StructureSet
        };

        private readonly Database _database;

        private readonly IList<ArtefactImportStatus> _importStatuses;

        public MappingStoreManager(ConnectionStringSettings settings, IList<ArtefactImportStatus> importStatuses)
        {
            this._database = new Database(settings);
            this._importStatuses = importStatuses ?? throw new ArgumentNullException(nameof(importStatuses));
        }

        public void SaveStructures(ISdmxObjects objects)
        {
            foreach (var maintainable in objects.GetAllMaintainables())
            {
                this.SaveStructure(maintainable);
            }
        }

        public void DeleteStructures(ISdmxObjects objects)
        {
            // those that depend on others first
            foreach (var maintainable in objects.GetAllMaintainables().Reverse())
            {
                this.DeleteStructure(maintainable);
            }
        }

        public void SaveStructure(IMaintainableObject maintainable)
        {
            var reference = maintainable.AsReference;
            var type = reference.MaintainableStructureType.EnumType;
            if (maintainable.Stub || !StoredTypes.Contains(type))
            {
                this.Report(-1, ImportMessageStatus.Error, reference, maintainable.Stub ? "is a stub: not saved" : "is not kept in the mapping store: not saved");
                return;
            }

            using (var context = new ContextWithTransaction(this._database))
            {
                try
                {
                    long existing = ArtefactSql.FindId(context.DatabaseUnderContext, reference, type);
                    if (existing > 0)
                    {
                        this.Report(existing, ImportMessageStatus.Warning, reference, "is already in the store: not saved again");
                        return;
                    }

                    long artId = InsertStructure(context, maintainable, type);
                    context.Complete();
                    this.Report(artId, ImportMessageStatus.Success, reference, "saved");
                }
                catch (SdmxException e)
                {
                    this.Report(-1, ImportMessageStatus.Error, reference, "not saved: " + e.Message);
                }
            }
        }

        private static long Insert(DbConnection connection, string sql, object param)
        {
            connection.Execute(sql, param);
            return connection.ExecuteScalar<long>("SELECT LAST_INSERT_ID()");
        }

        private static long InsertItem(DbConnection connection, INameableObject item)
        {
            long itemId = Insert(connection, "INSERT INTO ITEM (ID) VALUES (@Id)", new { item.Id });
            InsertNames(connection, null, itemId, item.Names);
            return itemId;
        }

        private static void InsertNames(DbConnection connection, long? artId, long? itemId, IEnumerable<ITextTypeWrapper> names)
        {
            connection.Execute(
                "INSERT INTO LOCALISED_STRING (ART_ID, ITEM_ID, TYPE, LANGUAGE, TEXT) VALUES (@artId, @itemId, 'Name', @Locale, @Value)",
                names.Select(n => new { artId, itemId, n.Locale, n.Value }));
        }

        private static long Require(long id, IStructureReference reference)
        {
            if (id < 0)
            {
                throw new SdmxNoResultsException("references " + reference + ", which is not in the store");
            }

            return id;
        }

        private static long FindArtefact(Database database, IStructureReference reference)
        {
            return Require(ArtefactSql.FindId(database, reference, reference.MaintainableStructureType.EnumType), reference);
        }

        private static long InsertStructure(ContextWithTransaction context, IMaintainableObject maintainable, SdmxStructureEnumType type)
        {
            var connection = context.Connection;
            var database = context.DatabaseUnderContext;
            var version = ArtefactSql.SplitVersion(maintainable.Version);
            long artId = Insert(
                connection,
                "INSERT INTO ARTEFACT (ID, AGENCY, VERSION1, VERSION2, VERSION3, ARTEFACT_TYPE, IS_FINAL) VALUES (@id, @agency, @v1, @v2, @v3, @type, @isFinal)",
                new { id = maintainable.Id, agency = maintainable.AgencyId, v1 = version[0], v2 = version[1], v3 = version[2], type = type.ToString(), isFinal = maintainable.IsFinal.IsTrue });
            InsertNames(connection, artId, null, maintainable.Names);
            foreach (var annotation in maintainable.Annotations)
            {
                long annId = Insert(
                    connection,
                    "INSERT INTO ANNOTATION (ART_ID, ID, TITLE, TYPE, URL) VALUES (@artId, @Id, @Title, @Type, @url)",
                    new { artId, annotation.Id, annotation.Title, annotation.Type, url = annotation.Uri?.OriginalString });
                connection.Execute("INSERT INTO ANNOTATION_TEXT (ANN_ID, LANGUAGE, TEXT) VALUES (@annId, @Locale, @Value)", annotation.Text.Select(t => new { annId, t.Locale, t.Value }));
            }

            var items = (maintainable as ICodelistObject)?.Items.Cast<INameableObject>() ?? (maintainable as IConceptSchemeObject)?.Items;
            if (items != null)
            {
                var table = ArtefactSql.ItemTable(type);
                foreach (var item in items)
                {
                    connection.Execute(string.Format("INSERT INTO {0} ({1}, {2}) VALUES (@itemId, @artId)", table[0], table[1], table[2]), new { itemId = InsertItem(connection, item), artId });
                }
            }

            var categoryScheme = maintainable as ICategorySchemeObject;
            if (categoryScheme != null)
            {
                InsertCategories(connection, artId, null, categoryScheme.Items);
            }

            var dataStructure = maintainable as IDataStructureObject;
            if (dataStructure != null)
            {
                foreach (var component in dataStructure.Components)
                {
                    var concept = component.ConceptRef;
                    long schemeId = FindArtefact(database, concept);
                    long conceptId = Require(database.Query<long>("SELECT K.CON_ID FROM CONCEPT K INNER JOIN ITEM I ON I.ITEM_ID = K.CON_ID WHERE K.CON_SCH_ID = @schemeId AND I.ID = @id", new { schemeId, concept.ChildReference.Id }).DefaultIfEmpty(-1).First(), concept);
                    long? codelistId = component.HasCodedRepresentation() ? FindArtefact(database, component.Representation.Representation) : null;
                    connection.Execute(
                        "INSERT INTO COMPONENT (DSD_ID, ID, TYPE, CON_ID, CL_ID) VALUES (@artId, @id, @type, @conceptId, @codelistId)",
                        new { artId, id = component.Id, type = component.StructureType.EnumType.ToString(), conceptId, codelistId });
                }
            }

            var dataflow = maintainable as IDataflowObject;
            if (dataflow != null)
            {
                connection.Execute("INSERT INTO DATAFLOW (DF_ID, DSD_ID) VALUES (@artId, @dsdId)", new { artId, dsdId = FindArtefact(database, dataflow.DataStructureRef) });
            }

            var structureSet = maintainable as IStructureSetObject;
            if (structureSet != null)
            {
                foreach (var map in structureSet.CodelistMapList)
                {
                    var param = new { mapId = InsertItem(connection, map), artId, sourceId = FindArtefact(database, map.SourceRef), targetId = FindArtefact(database, map.TargetRef) };
                    connection.Execute("INSERT INTO CODELIST_MAP (CLM_ID, SS_ID, SOURCE_CL_ID, TARGET_CL_ID) VALUES (@mapId, @artId, @sourceId, @targetId)", param);
                    connection.Execute("INSERT INTO CODE_MAP (CLM_ID, SOURCE_CODE, TARGET_CODE) VALUES (@mapId, @SourceId, @TargetId)", map.Items.Select(i => new { param.mapId, i.SourceId, i.TargetId }));
                }

                foreach (var map in structureSet.StructureMapList)
                {
                    var param = new { mapId = InsertItem(connection, map), artId, sourceId = FindArtefact(database, map.SourceRef), targetId = FindArtefact(database, map.TargetRef) };
                    connection.Execute("INSERT INTO STRUCTURE_MAP (SM_ID, SS_ID, SOURCE_ID, TARGET_ID) VALUES (@mapId, @artId, @sourceId, @targetId)", param);
                    connection.Execute(
                        "INSERT INTO COMPONENT_MAP (SM_ID, SOURCE_COMP, TARGET_COMP, REP_MAP_ID) VALUES (@mapId, @MapConceptRef, @MapTargetConceptRef, @RepMapRef)",
                        map.Components.Select(c => new { param.mapId, c.MapConceptRef, c.MapTargetConceptRef, c.RepMapRef }));
                }
            }

            return artId;
        }

        private static void InsertCategories(DbConnection connection, long artId, long? parentId, IEnumerable<ICategoryObject> categories)
        {
            foreach (var category in categories)
            {
                long itemId = InsertItem(connection, category);
                connection.Execute("INSERT INTO CATEGORY (CAT_ID, CAT_SCH_ID, PARENT_CAT_ID) VALUES (@itemId, @artId, @parentId)", new { itemId, artId, parentId });
                InsertCategories(connection, artId, itemId, category.Items);
            }
        }

        private void DeleteStructure(IMaintainableObject maintainable)
        {
            var reference = maintainable.AsReference;
            using (var context = new ContextWithTransaction(this._database))
            {
                var database = context.DatabaseUnderContext;
                long artId = ArtefactSql.FindId(database, reference, reference.MaintainableStructureType.EnumType);
                if (artId < 0)
                {
                    this.Report(-1, ImportMessageStatus.Warning, reference, "is not in the store: nothing to delete");
                    return;
                }

                if (database.Query<long>(UsersSql, new { artId }).Single() > 0)
                {
                    this.Report(artId, ImportMessageStatus.Error, reference, "is used by other structures: not deleted");
                    return;
                }

                // ITEM rows are not deleted with their artefact
                var itemIds = database.Query<long>(ItemIdsSql, new { artId }).ToList();
                if (itemIds.Count > 0)
                {
                    context.Connection.Execute("DELETE FROM ITEM WHERE ITEM_ID IN @itemIds", new { itemIds });
                }

                context.Connection.Execute("DELETE FROM ARTEFACT WHERE ART_ID = @artId", new { artId });
                context.Complete();
                this.Report(artId, ImportMessageStatus.Success, reference, "deleted");
            }
        }

        private void Report(long primaryKey, ImportMessageStatus status, IStructureReference reference, string message)
        {
            var text = string.Format("{0} {1}:{2}({3}) {4}", reference.MaintainableStructureType, reference.AgencyId, reference.MaintainableId, reference.Version, message);
            this._importStatuses.Add(new ArtefactImportStatus(primaryKey, new ImportMessage(status, text)));
        }
    }
}
