// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the connection and transaction that a series of structure store commands share.
namespace Ralralor.Sri.MappingStoreRetrieval.Helper
{
    using System;
    using System.Data.Common;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public sealed class DbTransactionState : IDisposable
    {
        private readonly ContextWithTransaction _context;

        private DbTransactionState(Database database)
        {
            this._context = new ContextWithTransaction(database);
        }

        public Database Database
        {
            get
            {
                return this._context.DatabaseUnderContext;
            }
        }

        public static DbTransactionState Create(Database database)
        {
            return new DbTransactionState(database);
        }

        public void Dispose()
        {
            this._context.Dispose();
        }
    }
}
