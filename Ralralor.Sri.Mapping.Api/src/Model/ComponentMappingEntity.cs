namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The mapping of a component to dataset columns or a constant; its parent is the mapping set
    /// </summary>
    public class ComponentMappingEntity : Entity
    {
        /// <summary>
        /// The mapped dataset columns
        /// </summary>
        private IList<DataSetColumnEntity> _columns = new List<DataSetColumnEntity>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentMappingEntity"/> class.
        /// </summary>
        public ComponentMappingEntity()
            : base(EntityType.ComponentMapping)
        {
        }

        /// <summary>Gets or sets the mapping type as stored in the mapping store.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the constant value.</summary>
        public string ConstantValue { get; set; }

        /// <summary>Gets or sets the default value.</summary>
        public string DefaultValue { get; set; }

        /// <summary>Gets or sets the entity id of the transcoding, if any.</summary>
        public string TranscodingId { get; set; }

        /// <summary>Gets or sets a value indicating whether it maps a metadata attribute.</summary>
        public bool IsMetadata { get; set; }

        /// <summary>Gets or sets the id of the mapped metadata attribute.</summary>
        public string MetadataAttributeSdmxId { get; set; }

        /// <summary>Gets or sets the mapped component.</summary>
        public Component Component { get; set; }

        /// <summary>
        /// Gets the mapped dataset columns.
        /// </summary>
        /// <returns>The columns, never null.</returns>
        public IList<DataSetColumnEntity> GetColumns()
        {
            return this._columns;
        }

        /// <summary>
        /// Sets the mapped dataset columns.
        /// </summary>
        /// <param name="columns">The columns.</param>
        public void SetColumns(IList<DataSetColumnEntity> columns)
        {
            this._columns = columns ?? new List<DataSetColumnEntity>();
        }

        /// <summary>
        /// Determines whether the mapping has a transcoding.
        /// </summary>
        /// <returns><c>true</c> if it has a transcoding id.</returns>
        public bool HasTranscoding()
        {
            return !string.IsNullOrWhiteSpace(this.TranscodingId);
        }
    }
}
