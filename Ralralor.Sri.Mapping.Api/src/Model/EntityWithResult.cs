namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// An entity read from a request with the outcome of reading it
    /// </summary>
    public class EntityWithResult
    {
        /// <summary>Gets or sets the entity.</summary>
        public IEntity Entity { get; set; }

        /// <summary>Gets or sets the status.</summary>
        public StatusType Status { get; set; }

        /// <summary>Gets or sets the message.</summary>
        public string Message { get; set; }
    }
}
