/*
 * Commit and RollBack each close a Revit sub-transaction only while its status is Started, so a
 * caller may pass null or one that is already finished.
 */
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Ends a sub-transaction only when it is still running.
    /// </summary>
    public static class SubTransactionUtilities
    {
        public static void Commit(SubTransaction subTransaction)
        {
            // A second call after Commit or RollBack therefore does nothing.
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
            {
                subTransaction.Commit();
            }
        }

        public static void RollBack(SubTransaction subTransaction)
        {
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
            {
                subTransaction.RollBack();
            }
        }
    }
}
