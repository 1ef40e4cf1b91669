namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The base of the entities
    /// </summary>
    public abstract class Entity : IEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Entity"/> class.
        /// </summary>
        /// <param name="entityType">The type of the entity.</param>
        protected Entity(EntityType entityType)
        {
            this.TypeOfEntity = entityType;
        }

        /// <inheritdoc />
        public string EntityId { get; set; }

        /// <inheritdoc />
        public string ParentId { get; set; }

        /// <inheritdoc />
        public string StoreId { get; set; }

        /// <inheritdoc />
        public EntityType TypeOfEntity { get; }
    }
}
