namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The types of the entities of the mapping store
    /// </summary>
    public enum EntityType
    {
        /// <summary>No type; as a filter it lets every type through</summary>
        None,

        /// <summary>A type that is not known</summary>
        Unknown,

        /// <summary>The DDB connection</summary>
        MsDbDataProvider,

        /// <summary>A table of the DDB</summary>
        DdbTable,

        /// <summary>The dataset</summary>
        DatasetEntity,

        /// <summary>The dataset properties</summary>
        DatasetProperty,

        /// <summary>The dataset column</summary>
        ColumnDescriptorEntity,

        /// <summary>The source of the descriptions of a dataset column</summary>
        ColumnDescriptionSource,

        /// <summary>A local code, a value of a dataset column</summary>
        LocalCode,

        /// <summary>The mapping set</summary>
        MappingSetEntity,

        /// <summary>The component mapping</summary>
        ComponentMapping,

        /// <summary>A component of a data structure</summary>
        Component,

        /// <summary>A code of a codelist</summary>
        CodeEntity,

        /// <summary>The transcoding of a component mapping</summary>
        Transcoding,

        /// <summary>A script of a transcoding</summary>
        TranscodingScript,

        /// <summary>A rule of a transcoding</summary>
        TranscodingRule,

        /// <summary>A time transcoding</summary>
        TimeTranscoding,

        /// <summary>A template mapping</summary>
        TemplateMapping,

        /// <summary>The header template of a dataflow</summary>
        HeaderTemplate,

        /// <summary>A registry</summary>
        Registry,

        /// <summary>A web service</summary>
        Nsiws,

        /// <summary>A user</summary>
        User
    }
}
