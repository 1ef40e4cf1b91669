namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A component of a data structure; the object id is the component id
    /// </summary>
    public class Component : IdentifiableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Component"/> class.
        /// </summary>
        public Component()
            : base(EntityType.Component)
        {
        }
    }
}
