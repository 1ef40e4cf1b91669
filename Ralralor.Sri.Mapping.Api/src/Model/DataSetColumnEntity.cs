namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A column of a dataset
    /// </summary>
    public class DataSetColumnEntity : SimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSetColumnEntity"/> class.
        /// </summary>
        public DataSetColumnEntity()
            : base(EntityType.ColumnDescriptorEntity)
        {
        }

        /// <summary>Gets or sets the time the local codes were last retrieved.</summary>
        public DateTime? LastRetrieval { get; set; }

        /// <summary>Gets or sets the mapping status.</summary>
        public ColumnMappingStatus IsMapped { get; set; }

        /// <summary>Gets or sets a value indicating whether a time pre-formatted mapping uses the column.</summary>
        public bool IsTimePreFormatted { get; set; }
    }
}
