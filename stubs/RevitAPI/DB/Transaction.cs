// Stand-in for Revit's Transaction: Start snapshots the document, Commit keeps the changes,
// RollBack (or Dispose without Commit) restores the snapshot. A transaction keeps its failure
// handling options; the stand-in posts no failures, so a failures preprocessor is never asked.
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

        /// <summary>A transaction named when it starts.</summary>
        public Transaction(Document document) : this(document, null) { }

        public string Name { get; private set; }

        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) =>
            failureHandlingOptions = options ?? throw new Exceptions.ArgumentException("options is null");

        public bool HasStarted() => status != TransactionStatus.Uninitialized;

        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (Name == null) throw new Exceptions.InvalidOperationException("The transaction has no name.");
            document.Begin();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string transactionName)
        {
            Name = transactionName;
            return Start();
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

    /// <summary>Transactions run one after another as one: Assimilate keeps what they did (as one
    /// change), RollBack (or Dispose without either) undoes them all.</summary>
    public class TransactionGroup : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; }

        public bool HasStarted() => status != TransactionStatus.Uninitialized;

        public TransactionStatus Start()
        {
            document.BeginGroup();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Assimilate() => Finish(true, TransactionStatus.Committed);

        public TransactionStatus RollBack() => Finish(false, TransactionStatus.RolledBack);

        private TransactionStatus Finish(bool keep, TransactionStatus end)
        {
            if (status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction group has not been started.");
            document.EndGroup(keep);
            return status = end;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>How a transaction handles the failures posted in it.</summary>
    public class FailureHandlingOptions
    {
        internal FailureHandlingOptions() { }

        /// <summary>Whether the failures are cleared when the transaction rolls back.</summary>
        internal bool ClearAfterRollback { get; private set; }

        internal IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public FailureHandlingOptions SetClearAfterRollback(bool bFlag)
        {
            ClearAfterRollback = bFlag;
            return this;
        }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor failuresPreprocessor)
        {
            FailuresPreprocessor = failuresPreprocessor;
            return this;
        }
    }

    /// <summary>Asked, at the end of a transaction that has failures, what to do with them.</summary>
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue }

    /// <summary>The failures of a transaction, as a preprocessor sees them.</summary>
    public class FailuresAccessor
    {
        private FailuresAccessor() { }

        /// <summary>Deletes the warnings: the stand-in posts none.</summary>
        public void DeleteAllWarnings() { }
    }
}
