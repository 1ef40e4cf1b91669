namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A web service that disseminates data of the mapping store
    /// </summary>
    public class NsiwsEntity : SimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NsiwsEntity"/> class.
        /// </summary>
        public NsiwsEntity()
            : base(EntityType.Nsiws)
        {
        }

        /// <summary>Gets or sets the technology, e.g. REST.</summary>
        public string Technology { get; set; }

        /// <summary>Gets or sets the URL.</summary>
        public string Url { get; set; }

        /// <summary>Gets or sets the user name.</summary>
        public string UserName { get; set; }

        /// <summary>Gets or sets a value indicating whether to use the proxy.</summary>
        public bool Proxy { get; set; }
    }
}
