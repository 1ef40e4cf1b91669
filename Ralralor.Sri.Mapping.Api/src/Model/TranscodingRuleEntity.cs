namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A rule of a transcoding: local codes to a code or to an uncoded value; its parent is the transcoding
    /// </summary>
    public class TranscodingRuleEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingRuleEntity"/> class.
        /// </summary>
        public TranscodingRuleEntity()
            : base(EntityType.TranscodingRule)
        {
        }

        /// <summary>Gets or sets the code.</summary>
        [JsonProperty("code")]
        public IIdentifiableEntity DsdCodeEntity { get; set; }

        /// <summary>Gets or sets the local codes.</summary>
        [JsonProperty("local_code")]
        public IList<LocalCodeEntity> LocalCodes { get; set; } = new List<LocalCodeEntity>();

        /// <summary>Gets or sets the uncoded value.</summary>
        public string UncodedValue { get; set; }
    }
}
