namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The mapping status of a dataset column
    /// </summary>
    public enum ColumnMappingStatus
    {
        /// <summary>The column is not used by a component mapping</summary>
        NotMapped = 0,

        /// <summary>The column is used by a component mapping without transcoding</summary>
        Mapped = 1,

        /// <summary>The column is used by a component mapping with a transcoding</summary>
        Transcoded = 2
    }
}
