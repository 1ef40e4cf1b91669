namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// An entity with a name and a description
    /// </summary>
    public interface ISimpleNameableEntity : IEntity
    {
        /// <summary>Gets or sets the name.</summary>
        string Name { get; set; }

        /// <summary>Gets or sets the description.</summary>
        string Description { get; set; }
    }
}
