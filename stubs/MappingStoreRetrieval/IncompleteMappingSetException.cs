// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the error for a mapping set whose stored data cannot be read.
namespace Ralralor.Sri.MappingStoreRetrieval
{
    using System;

    /// <summary>Thrown when a mapping set in the store is incomplete or holds values that cannot be read.</summary>
    public class IncompleteMappingSetException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="IncompleteMappingSetException"/> class.</summary>
        /// <param name="message">The message.</param>
        public IncompleteMappingSetException(string message)
            : base(message)
        {
        }
    }
}
