using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects
{
    /// <summary>A transcoding with its rules.</summary>
    public class TranscodingFullObject
    {
        /// <summary>Gets or sets the transcoding.</summary>
        public TranscodingEntity Entity { get; set; }

        /// <summary>Gets the transcoding rules.</summary>
        public IList<TranscodingRuleEntity> Rules { get; } = new List<TranscodingRuleEntity>();
    }
}
