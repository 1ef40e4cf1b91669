// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the error for a mapping set whose stored data cannot be read.
namespace Ralralor.Sri.MappingStoreRetrieval
{
    using System;

    public class IncompleteMappingSetException : Exception
    {
        public IncompleteMappingSetException(string message)
            : base(message)
        {
        }
    }
}
