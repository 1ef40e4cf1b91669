namespace Ralralor.Sri.Mapping.Api.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when an entity lacks information that the action needs
    /// </summary>
    public class MissingInformationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingInformationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MissingInformationException(string message)
            : base(message)
        {
        }
    }
}
