namespace Ralralor.Sri.Mapping.MappingStore.Constant
{
    /// <summary>
    /// The mapping store tables that <see cref="Manager.DatabaseMapperManager"/> describes
    /// </summary>
    public enum DatabaseInformationType
    {
        /// <summary>DB_CONNECTION</summary>
        DdbConnection,

        /// <summary>DATASET</summary>
        DataSet,

        /// <summary>DATASET_COLUMN</summary>
        DataSetColumn,

        /// <summary>COLUMN_DESCRIPTION_SOURCE</summary>
        ColumnDescriptionSource,

        /// <summary>LOCAL_CODE with its ITEM</summary>
        LocalCode,

        /// <summary>MAPPING_SET</summary>
        MappingSet,

        /// <summary>TIME_PRE_FORMATED</summary>
        TimePreFormatted,

        /// <summary>REGISTRY</summary>
        Registry,

        /// <summary>NSI_WS</summary>
        Nsiws,

        /// <summary>MA_USER</summary>
        User,

        /// <summary>DATAFLOW_DATASET</summary>
        DataflowDataSet,

        /// <summary>CATEGORY_DATASET</summary>
        CategoryDataSet,

        /// <summary>DATAFLOW_DB_CONNECTION</summary>
        DataflowDdbConnection,

        /// <summary>CATEGORY_DB_CONNECTION</summary>
        CategoryDdbConnection,

        /// <summary>DATAFLOW_USER</summary>
        DataflowUser,

        /// <summary>CATEGORY_USER</summary>
        CategoryUser,

        /// <summary>COMPONENT_MAPPING</summary>
        ComponentMapping,

        /// <summary>TRANSCODING</summary>
        Transcoding,

        /// <summary>HEADER</summary>
        Header,

        /// <summary>PARTY</summary>
        HeaderParty,

        /// <summary>CONTACT</summary>
        Contact,

        /// <summary>CONTACT_DETAIL</summary>
        ContactDetails,

        /// <summary>HEADER_LOCALISED_STRING</summary>
        HeaderLocalisedString
    }
}
