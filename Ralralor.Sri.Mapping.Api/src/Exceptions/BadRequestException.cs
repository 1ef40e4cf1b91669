namespace Ralralor.Sri.Mapping.Api.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when a request is not valid
    /// </summary>
    public class BadRequestException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BadRequestException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public BadRequestException(string message)
            : base(message)
        {
        }
    }
}
