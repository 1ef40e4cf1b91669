namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A script of a transcoding; the name is its title
    /// </summary>
    public class TranscodingScriptEntity : SimpleNameableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingScriptEntity"/> class.
        /// </summary>
        public TranscodingScriptEntity()
            : base(EntityType.TranscodingScript)
        {
        }

        /// <summary>Gets or sets the content.</summary>
        public string Content { get; set; }
    }
}
