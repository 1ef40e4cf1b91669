namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// An entity of the mapping store
    /// </summary>
    public interface IEntity
    {
        /// <summary>Gets or sets the identifier of the entity in its store.</summary>
        string EntityId { get; set; }

        /// <summary>Gets or sets the identifier of the parent entity.</summary>
        string ParentId { get; set; }

        /// <summary>Gets or sets the identifier of the store.</summary>
        string StoreId { get; set; }

        /// <summary>Gets the type of the entity.</summary>
        EntityType TypeOfEntity { get; }
    }
}
