// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a connection with a transaction that commits only when completed.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;
    using System.Data.Common;

    public sealed class ContextWithTransaction : IDisposable
    {
        private readonly DbTransaction _transaction;

        private bool _completed;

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

        public DbConnection Connection { get; }

        public Database DatabaseUnderContext { get; }

        public void Complete()
        {
            this._transaction.Commit();
            this._completed = true;
        }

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
