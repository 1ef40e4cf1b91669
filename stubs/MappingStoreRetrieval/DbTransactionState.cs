// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the connection and transaction that a series of structure store commands share.
namespace Ralralor.Sri.MappingStoreRetrieval.Helper
{
    using System;
    using System.Data.Common;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    /// <summary>
    /// An open connection of a <see cref="Manager.Database"/> with a transaction; disposing it without
    /// a commit rolls the transaction back.
    /// </summary>
    public sealed class DbTransactionState : IDisposable
    {
        private readonly ContextWithTransaction _context;

        private DbTransactionState(Database database)
        {
            this._context = new ContextWithTransaction(database);
        }

        /// <summary>Gets the database whose commands run in the transaction.</summary>
        public Database Database
        {
            get
            {
                return this._context.DatabaseUnderContext;
            }
        }

        /// <summary>Opens a connection of <paramref name="database"/> and begins a transaction.</summary>
        /// <param name="database">The database.</param>
        /// <returns>The state.</returns>
        public static DbTransactionState Create(Database database)
        {
            return new DbTransactionState(database);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this._context.Dispose();
        }
    }
}
