/*
 * Keeps one shared Revit transaction, assigned through the property, and starts, commits or rolls
 * it back only when it is set, ignoring any exception. Committing starts the same transaction
 * again, so later edits stay inside an open transaction.
 */
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding;

namespace PelreLia.Revit.BID.LorroZo.InsertElements
{
    public static class GlobalTransaction
    {
        #region old
        private static Transaction _transaction;
        public static Transaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }
        #endregion

        #region new
        public static void StartTransaction()
        {
            if (_transaction != null) { try { _transaction.Start(); } catch { } }

        }
        public static void CommitTransaction()
        {
            if (_transaction != null)
            {
                try
                {
                    _transaction.Commit();
                    // Rollback, unlike commit, does not start the transaction again; call
                    // StartTransaction before further edits.
                    _transaction.Start();
                }
                catch { }
            }
        }
        public static void RollBackTransaction()
        {
            if (_transaction != null)
            {
                try { _transaction.RollBack();}
                catch { }
            }
        }
        #endregion
    }
}
