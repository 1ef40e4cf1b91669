namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

    /// <summary>
    /// A data structure made on the fly from template mappings of a dataset
    /// </summary>
    public class DSDOnTheFlyEntity
    {
        /// <summary>Gets or sets the reference of the data structure.</summary>
        public StructureReferenceImpl DsdId { get; set; }

        /// <summary>Gets or sets the names, the language to the name.</summary>
        public Dictionary<string, string> DsdNames { get; set; }

        /// <summary>Gets or sets the dataset.</summary>
        public SimpleNameableEntity Dataset { get; set; }

        /// <summary>Gets or sets the template mappings.</summary>
        public List<TemplateMapping> Mappings { get; set; }
    }
}
