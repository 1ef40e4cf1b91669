namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// An entity with a name and a description
    /// </summary>
    public class SimpleNameableEntity : Entity, ISimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleNameableEntity"/> class.
        /// </summary>
        /// <param name="entityType">The type of the entity.</param>
        public SimpleNameableEntity(EntityType entityType)
            : base(entityType)
        {
        }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public string Description { get; set; }
    }
}
