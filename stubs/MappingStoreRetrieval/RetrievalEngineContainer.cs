// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): what the structure retrieval reads from.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;

    /// <summary>Holds the mapping store database that the structure retrieval reads.</summary>
    public class RetrievalEngineContainer
    {
        /// <summary>Initializes a new instance of the <see cref="RetrievalEngineContainer"/> class.</summary>
        public RetrievalEngineContainer(Database database)
        {
            this.Database = database ?? throw new ArgumentNullException(nameof(database));
        }

        /// <summary>Gets the mapping store database.</summary>
        public Database Database { get; }
    }
}
