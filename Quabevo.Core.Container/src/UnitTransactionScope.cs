using System;
using System.Transactions;

namespace Quabevo.Core.Container
{
    /// <summary>
    /// Runs repository work in one transaction: the sessions' connections enlist in the ambient
    /// transaction, which commits when the action returns and rolls back when it throws.
    /// </summary>
    public static class UnitTransactionScope
    {
        /// <summary>
        /// Joins the caller's transaction when there is one, otherwise starts a new one.
        /// </summary>
        public static void BeginRequiredScope(Action action)
        {
            using (var scope = new TransactionScope(TransactionScopeOption.Required))
            {
                action();
                scope.Complete();
            }
        }
    }
}
