namespace Ralralor.Sri.Mapping.Api.Model
{
    using Newtonsoft.Json;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// An entity with an identifier of its own
    /// </summary>
    public class IdentifiableEntity : Entity, IIdentifiableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifiableEntity"/> class.
        /// </summary>
        /// <param name="entityType">The type of the entity.</param>
        public IdentifiableEntity(EntityType entityType)
            : base(entityType)
        {
        }

        /// <inheritdoc />
        [JsonProperty("id")]
        public string ObjectId { get; set; }
    }
}
