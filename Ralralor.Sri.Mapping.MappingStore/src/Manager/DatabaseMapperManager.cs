/*
 * Describes how entities map onto mapping store tables. A static table, built once, pairs each
 * DatabaseInformationType with a table name, an id column and column-to-model-name pairs. An
 * instance is bound to one entry when it is constructed and exposes it through Table; the builders
 * made by SqlBuilderFactory receive that instance. The static GetInformationType goes the other
 * way, from an entity type to the key of the entry that carries it. Parent columns map to the
 * shared ParentId model name and permission columns to PermissionId, so every entry describes its
 * links in the same terms.
 */
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;

namespace Ralralor.Sri.Mapping.MappingStore.Manager
{
    /// <summary>
    /// Maps model names to the columns of a mapping store table; it holds one table description per entity type.
    /// </summary>
    public class DatabaseMapperManager
    {
        /// <summary>
        /// Shared NAME column, reused by every entry that has a name. It must stay declared above
        /// Tables: static initializers run in text order, and if this came later Tables would
        /// capture null.
        /// </summary>
        private static readonly DataColumnInformation Name = new DataColumnInformation("NAME", "Name");

        /// <summary>
        /// Shared DESCRIPTION column; like Name, it has to be initialized before Tables reads it.
        /// </summary>
        private static readonly DataColumnInformation Description = new DataColumnInformation("DESCRIPTION", "Description");

        /// <summary>
        /// Each entry gives the table name, then the id column, then the columns. A null id column,
        /// as for TIME_PRE_FORMATED and the permission tables, means the entry names no key column
        /// of its own. EntityType links an entry to the API entity. ParentEntityType names the type
        /// whose id the ParentId column holds; for example, DATASET's CONNECTION_ID points at a
        /// DB_CONNECTION row. The LocalCode entry names ITEM but sets From to join LOCAL_CODE to
        /// ITEM on ITEM_ID = LCD_ID. Each entity type is set on at most one entry.
        /// </summary>
        private static readonly Dictionary<DatabaseInformationType, DataTableInformation> Tables = new Dictionary<DatabaseInformationType, DataTableInformation>
        {
            { DatabaseInformationType.DdbConnection, new DataTableInformation("DB_CONNECTION", "CONNECTION_ID", Name, Description, Column("DB_TYPE", "DbType"), Column("ADO_CONNECTION_STRING", "AdoConnString")) { EntityType = EntityType.MsDbDataProvider } },
            { DatabaseInformationType.DataSet, new DataTableInformation("DATASET", "DS_ID", Name, Description, Parent("CONNECTION_ID"), Column("QUERY", "Query"), Column("ORDER_BY_CLAUSE", "OrderByClause"), Column("JSON_QUERY", "JSONQuery"), Column("EDITOR_TYPE", "EditorType")) { EntityType = EntityType.DatasetEntity, ParentEntityType = EntityType.MsDbDataProvider } },
            { DatabaseInformationType.DataSetColumn, new DataTableInformation("DATASET_COLUMN", "COL_ID", Name, Description, Parent("DS_ID"), Column("LASTRETRIEVAL", "LastRetrieval")) { EntityType = EntityType.ColumnDescriptorEntity, ParentEntityType = EntityType.DatasetEntity } },
            { DatabaseInformationType.ColumnDescriptionSource, new DataTableInformation("COLUMN_DESCRIPTION_SOURCE", "CDS_ID", Parent("COL_ID"), Column("DESCRIPTION_TABLE", "DescriptionTable"), Column("RELATED_FIELD", "RelatedField"), Column("DESCRIPTION_FIELD", "DescriptionField")) { EntityType = EntityType.ColumnDescriptionSource, ParentEntityType = EntityType.ColumnDescriptorEntity } },
            { DatabaseInformationType.LocalCode, new DataTableInformation("ITEM", "ITEM_ID", Parent("COLUMN_ID"), Column("ID", "ObjectId")) { From = "LOCAL_CODE INNER JOIN ITEM ON ITEM_ID = LCD_ID", EntityType = EntityType.LocalCode, ParentEntityType = EntityType.ColumnDescriptorEntity } },
            { DatabaseInformationType.MappingSet, new DataTableInformation("MAPPING_SET", "MAP_SET_ID", Name, Description, Parent("DF_ID"), Column("DS_ID", "DataSetId"), Column("VALID_FROM", "ValidFrom"), Column("VALID_TO", "ValidTo"), Column("IS_METADATA", "IsMetadata")) { EntityType = EntityType.MappingSetEntity } },
            { DatabaseInformationType.TimePreFormatted, new DataTableInformation("TIME_PRE_FORMATED", null, Parent("MAP_SET_ID"), Column("OUTPUT_COLUMN", nameof(TimePreFormattedEntity.OutputColumn)), Column("FROM_COLUMN", nameof(TimePreFormattedEntity.FromColumn)), Column("TO_COLUMN", nameof(TimePreFormattedEntity.ToColumn))) },
            { DatabaseInformationType.Registry, new DataTableInformation("REGISTRY", "REGISTRY_ID", Name, Description, Column("TECHNOLOGY", "Technology"), Column("URL", "Url"), Column("USERNAME", "UserName"), Column("IS_PUBLIC", "IsPublic"), Column("PROXY", "Proxy"), Column("UPGRADES", "Upgrades")) { EntityType = EntityType.Registry } },
            { DatabaseInformationType.Nsiws, new DataTableInformation("NSI_WS", "WS_ID", Name, Description, Column("TECHNOLOGY", "Technology"), Column("URL", "Url"), Column("USERNAME", "UserName"), Column("PROXY", "Proxy")) { EntityType = EntityType.Nsiws } },
            { DatabaseInformationType.User, new DataTableInformation("MA_USER", "USER_ID", Column("USERNAME", "UserName")) { EntityType = EntityType.User } },
            { DatabaseInformationType.DataflowDataSet, Permission("DATAFLOW_DATASET", "DS_ID", "DF_ID") },
            { DatabaseInformationType.CategoryDataSet, Permission("CATEGORY_DATASET", "DS_ID", "CAT_ID") },
            { DatabaseInformationType.DataflowDdbConnection, Permission("DATAFLOW_DB_CONNECTION", "CONNECTION_ID", "DF_ID") },
            { DatabaseInformationType.CategoryDdbConnection, Permission("CATEGORY_DB_CONNECTION", "CONNECTION_ID", "CAT_ID") },
            { DatabaseInformationType.DataflowUser, Permission("DATAFLOW_USER", "USER_ID", "DF_ID") },
            { DatabaseInformationType.CategoryUser, Permission("CATEGORY_USER", "USER_ID", "CAT_ID") },
            { DatabaseInformationType.Header, new DataTableInformation("HEADER", "HEADER_ID", Parent("DF_ID"), Column("TEST", nameof(HeaderTemplate.Test)), Column("DATASET_AGENCY", nameof(HeaderTemplate.DataSetAgencyId))) { EntityType = EntityType.HeaderTemplate } },
            { DatabaseInformationType.HeaderParty, new DataTableInformation("PARTY", "PARTY_ID", PartyDataTableInformations.Id, PartyDataTableInformations.Type, PartyDataTableInformations.HeaderId) },
            { DatabaseInformationType.Contact, new DataTableInformation("CONTACT", "CONTACT_ID", ContactDataTableInfo.PartyId) },
            { DatabaseInformationType.ContactDetails, new DataTableInformation("CONTACT_DETAIL", "CD_ID", ContactDetailsDataTableInfo.ContactId, ContactDetailsDataTableInfo.Type, ContactDetailsDataTableInfo.Value) },
            { DatabaseInformationType.HeaderLocalisedString, new DataTableInformation("HEADER_LOCALISED_STRING", "HLS_ID", HeaderLocalisedStringDataTableInformations.HeaderId, HeaderLocalisedStringDataTableInformations.PartyId, HeaderLocalisedStringDataTableInformations.ContactId, HeaderLocalisedStringDataTableInformations.Type, HeaderLocalisedStringDataTableInformations.Language, HeaderLocalisedStringDataTableInformations.Text) },
            { DatabaseInformationType.ComponentMapping, new DataTableInformation("COMPONENT_MAPPING", "MAP_ID", Parent("MAP_SET_ID"), Column("TYPE", "Type"), Column("CONSTANT", "ConstantValue"), Column("DEFAULT_VALUE", "DefaultValue"), Column("IS_METADATA", "IsMetadata")) { EntityType = EntityType.ComponentMapping, ParentEntityType = EntityType.MappingSetEntity } },
            { DatabaseInformationType.Transcoding, new DataTableInformation("TRANSCODING", "TR_ID", Parent("MAP_ID"), Column("EXPRESSION", "Expression")) { EntityType = EntityType.Transcoding, ParentEntityType = EntityType.ComponentMapping } }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseMapperManager"/> class.
        /// </summary>
        /// <param name="databaseInformationType">The table.</param>
        public DatabaseMapperManager(DatabaseInformationType databaseInformationType)
        {
            // Throws KeyNotFoundException for a type that has no entry in Tables.
            this.Table = Tables[databaseInformationType];
        }

        /// <summary>Gets the description of the table.</summary>
        public DataTableInformation Table { get; }

        /// <summary>
        /// Gets the table of an entity type.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The table.</returns>
        public static DatabaseInformationType GetInformationType(EntityType entityType)
        {
            // Scans the entries for the one whose EntityType equals entityType; First throws
            // InvalidOperationException when no entry carries that type.
            return Tables.First(pair => pair.Value.EntityType == entityType).Key;
        }

        /// <summary>
        /// Pairs a database column name with a model name; for example, Column("QUERY", "Query") on
        /// the DATASET entry.
        /// </summary>
        private static DataColumnInformation Column(string columnName, string modelName)
        {
            return new DataColumnInformation(columnName, modelName);
        }

        /// <summary>
        /// Maps a column to the shared ParentId model name, so the column that holds the owner's
        /// key is found the same way in every table, whatever it is called: CONNECTION_ID in
        /// DATASET, DS_ID in DATASET_COLUMN, MAP_ID in TRANSCODING.
        /// </summary>
        private static DataColumnInformation Parent(string columnName)
        {
            return new DataColumnInformation(columnName, DataColumnInformation.ParentId);
        }

        /// <summary>
        /// Describes a link table that has no id column. For example,
        /// Permission("DATAFLOW_DATASET", "DS_ID", "DF_ID") gives table DATAFLOW_DATASET, with
        /// DS_ID as its ParentId and DF_ID as its PermissionId.
        /// </summary>
        private static DataTableInformation Permission(string tableName, string parentColumn, string permissionColumn)
        {
            return new DataTableInformation(tableName, null, Parent(parentColumn), Column(permissionColumn, DataColumnInformation.PermissionId));
        }
    }
}
