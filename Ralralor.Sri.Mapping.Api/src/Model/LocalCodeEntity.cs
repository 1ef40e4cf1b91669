namespace Ralralor.Sri.Mapping.Api.Model
{
    using Newtonsoft.Json;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A local code, a value of a dataset column; its parent is the column
    /// </summary>
    public class LocalCodeEntity : SimpleNameableEntity, IIdentifiableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCodeEntity"/> class.
        /// </summary>
        public LocalCodeEntity()
            : base(EntityType.LocalCode)
        {
        }

        /// <inheritdoc />
        [JsonProperty("id")]
        public string ObjectId { get; set; }
    }
}
