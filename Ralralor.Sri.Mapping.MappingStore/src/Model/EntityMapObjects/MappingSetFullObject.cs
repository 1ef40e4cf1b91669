using System.Collections.Generic;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects
{
    /// <summary>A mapping set with its dataflow and its component mappings.</summary>
    public class MappingSetFullObject
    {
        /// <summary>Gets or sets the mapping set.</summary>
        public MappingSetEntity Entity { get; set; }

        /// <summary>Gets or sets the dataflow of the mapping set.</summary>
        public IDataflowObject Dataflow { get; set; }

        /// <summary>Gets the component mappings.</summary>
        public IList<ComponentMappingFullObject> Mappings { get; } = new List<ComponentMappingFullObject>();
    }
}
