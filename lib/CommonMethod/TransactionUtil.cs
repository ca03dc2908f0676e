using Autodesk.Revit.DB;
using CommonBase;

namespace CommonMethod
{
    /// <summary>
    /// One transaction a command keeps open across its steps: started, committed (and started
    /// again), rolled back, and forgotten at the end.
    /// </summary>
    public static class TransactionUtil
    {
        private static Transaction current;
        private static bool open;

        /// <summary>Starts the command's transaction; a null name gives it a plain one.</summary>
        public static void StartTransaction(Document doc, string name)
        {
            current = new Transaction(doc, name ?? "TransactionUtil");
            open = current.Start() == TransactionStatus.Started;
        }

        /// <summary>Commits the open transaction, if any; with <paramref name="ignoreWarnings"/>
        /// its warnings are passed over (MyFailuresPreProcessor).</summary>
        public static void CommitTransaction(bool ignoreWarnings)
        {
            if (current == null || !open)
                return;
            if (ignoreWarnings)
                current.SetFailureHandlingOptions(current.GetFailureHandlingOptions().SetFailuresPreprocessor(new MyFailuresPreProcessor()));
            open = false;
            current.Commit();
        }

        /// <summary>Rolls back the open transaction, if any.</summary>
        public static void RollBackTransaction()
        {
            if (current == null || !open)
                return;
            open = false;
            current.RollBack();
        }

        /// <summary>Commits what is done so far and goes on in a new transaction of the same name.</summary>
        public static void CommitAndStartTransaction(Document doc)
        {
            string name = current?.Name;
            CommitTransaction(true);
            StartTransaction(doc, name);
        }

        /// <summary>Forgets the transaction; one still open rolls back.</summary>
        public static void SetTransactionNull()
        {
            RollBackTransaction();
            current = null;
        }
    }
}
