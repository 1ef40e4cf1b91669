namespace Ralralor.Sri.Mapping.Api.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when an action conflicts with existing resources
    /// </summary>
    public class ResourceConflictException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceConflictException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ResourceConflictException(string message)
            : base(message)
        {
        }
    }
}
