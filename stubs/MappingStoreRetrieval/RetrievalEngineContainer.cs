// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): what the structure retrieval reads from.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;

    public class RetrievalEngineContainer
    {
        public RetrievalEngineContainer(Database database)
        {
            this.Database = database ?? throw new ArgumentNullException(nameof(database));
        }

        public Database Database { get; }
    }
}
