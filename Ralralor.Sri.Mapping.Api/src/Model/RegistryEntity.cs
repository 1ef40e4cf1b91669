namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// An SDMX registry
    /// </summary>
    public class RegistryEntity : SimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryEntity"/> class.
        /// </summary>
        public RegistryEntity()
            : base(EntityType.Registry)
        {
        }

        /// <summary>Gets or sets the technology, e.g. REST.</summary>
        public string Technology { get; set; }

        /// <summary>Gets or sets the URL.</summary>
        public string Url { get; set; }

        /// <summary>Gets or sets the user name.</summary>
        public string UserName { get; set; }

        /// <summary>Gets or sets a value indicating whether the registry is public.</summary>
        public bool IsPublic { get; set; }

        /// <summary>Gets or sets a value indicating whether to use the proxy.</summary>
        public bool Proxy { get; set; }

        /// <summary>Gets or sets a value indicating whether the registry is used for upgrades.</summary>
        public bool Upgrades { get; set; }
    }
}
