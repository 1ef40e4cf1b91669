namespace Ralralor.Sri.Mapping.Api.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when an entity or structure fails a validation
    /// </summary>
    public class ValidationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
