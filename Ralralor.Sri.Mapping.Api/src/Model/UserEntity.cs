namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A user of the mapping store
    /// </summary>
    public class UserEntity : Entity, IPermissionEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserEntity"/> class.
        /// </summary>
        public UserEntity()
            : base(EntityType.User)
        {
        }

        /// <summary>Gets or sets the user name.</summary>
        public string UserName { get; set; }

        /// <inheritdoc />
        public IDictionary<string, string> Permissions { get; set; }
    }
}
