// Stand-in for Revit's Transaction: Start snapshots the document, Commit keeps the changes,
// RollBack (or Dispose without Commit) restores the snapshot.
using System;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; }

        public bool HasStarted() => status != TransactionStatus.Uninitialized;

        public TransactionStatus Start()
        {
            document.Begin();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => Finish(true, TransactionStatus.Committed);

        public TransactionStatus RollBack() => Finish(false, TransactionStatus.RolledBack);

        private TransactionStatus Finish(bool commit, TransactionStatus end)
        {
            if (status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            document.End(commit);
            return status = end;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }
}
