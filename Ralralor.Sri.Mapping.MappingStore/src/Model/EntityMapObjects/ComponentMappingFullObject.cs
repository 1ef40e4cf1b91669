using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects
{
    /// <summary>A component mapping with its transcoding.</summary>
    public class ComponentMappingFullObject
    {
        /// <summary>Gets or sets the component mapping.</summary>
        public ComponentMappingEntity Entity { get; set; }

        /// <summary>Gets the transcoding and its rules.</summary>
        public TranscodingFullObject Transcoding { get; } = new TranscodingFullObject();

        /// <summary>Gets a value indicating whether the mapping has a transcoding.</summary>
        public bool HasTranscoding => this.Transcoding.Entity != null;
    }
}
