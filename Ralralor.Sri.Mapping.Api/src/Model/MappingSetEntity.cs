namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A mapping set, the mappings of a dataflow; its parent is the dataflow URN
    /// </summary>
    public class MappingSetEntity : SimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MappingSetEntity"/> class.
        /// </summary>
        public MappingSetEntity()
            : base(EntityType.MappingSetEntity)
        {
        }

        /// <summary>Gets or sets the entity id of the dataset.</summary>
        public string DataSetId { get; set; }

        /// <summary>Gets or sets the time pre-formatted columns.</summary>
        public TimePreFormattedEntity TimePreFormattedEntity { get; set; }

        /// <summary>Gets or sets the start of validity.</summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>Gets or sets the end of validity.</summary>
        public DateTime? ValidTo { get; set; }

        /// <summary>Gets or sets a value indicating whether the mapping set maps metadata.</summary>
        public bool IsMetadata { get; set; }
    }
}
