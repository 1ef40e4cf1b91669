namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// An entity with permissions
    /// </summary>
    public interface IPermissionEntity : IEntity
    {
        /// <summary>Gets or sets the permissions, the URN of a dataflow or category to the right on it.</summary>
        IDictionary<string, string> Permissions { get; set; }
    }
}
