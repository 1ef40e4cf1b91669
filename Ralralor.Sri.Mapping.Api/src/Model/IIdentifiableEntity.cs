namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// An entity with an identifier of its own, e.g. a code
    /// </summary>
    public interface IIdentifiableEntity : IEntity
    {
        /// <summary>Gets or sets the identifier of the object, e.g. the code id.</summary>
        string ObjectId { get; set; }
    }
}
