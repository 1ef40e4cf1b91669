// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a connection with a transaction that commits only when completed.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;
    using System.Data.Common;

    /// <summary>
    /// An open connection with a transaction. Commands of <see cref="DatabaseUnderContext"/>, and commands
    /// on <see cref="Connection"/> even without a transaction, take part in it. Disposing without
    /// <see cref="Complete"/> rolls it back.
    /// </summary>
    public sealed class ContextWithTransaction : IDisposable
    {
        private readonly DbTransaction _transaction;

        private bool _completed;

        /// <summary>Initializes a new instance of the <see cref="ContextWithTransaction"/> class.</summary>
        /// <param name="database">The database.</param>
        public ContextWithTransaction(Database database)
        {
            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            this.Connection = database.CreateConnection();
            this.Connection.Open();
            this._transaction = this.Connection.BeginTransaction();
            this.DatabaseUnderContext = new Database(database, this.Connection, this._transaction);
        }

        /// <summary>Gets the open connection.</summary>
        public DbConnection Connection { get; }

        /// <summary>Gets the database whose commands run on <see cref="Connection"/> in the transaction.</summary>
        public Database DatabaseUnderContext { get; }

        /// <summary>Commits the transaction.</summary>
        public void Complete()
        {
            this._transaction.Commit();
            this._completed = true;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!this._completed)
            {
                this._transaction.Rollback();
            }

            this._transaction.Dispose();
            this.Connection.Dispose();
        }
    }
}
