namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A template for mapping a column to a component
    /// </summary>
    public class TemplateMapping : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateMapping"/> class.
        /// </summary>
        public TemplateMapping()
            : base(EntityType.TemplateMapping)
        {
        }

        /// <summary>Gets or sets the column name.</summary>
        public string ColumnName { get; set; }

        /// <summary>Gets or sets the column description.</summary>
        public string ColumnDescription { get; set; }

        /// <summary>Gets or sets the component id.</summary>
        public string ComponentId { get; set; }

        /// <summary>Gets or sets the component type.</summary>
        public string ComponentType { get; set; }

        /// <summary>Gets or sets the primary key of the concept.</summary>
        public long ConceptId { get; set; }

        /// <summary>Gets or sets the URN of the concept.</summary>
        public string ConceptUrn { get; set; }

        /// <summary>Gets or sets the codelist of the component.</summary>
        public IStructureReference ItemSchemeId { get; set; }

        /// <summary>Gets or sets the transcodings, the local code to the code.</summary>
        public IDictionary<string, string> Transcodings { get; set; }

        /// <summary>Gets or sets the time transcodings.</summary>
        public IList<TimeTranscodingEntity> TimeTranscoding { get; set; }
    }
}
