// Stand-in for Unity IAP (UnityEngine.Purchasing): test hooks for the stand-in store. Not part of
// Unity IAP. Ownership and allowed purchases are set only by these calls; nothing else (no start-up
// step, setting, file or environment variable) sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Test hooks for the stand-in store. State is kept per product id and shared by every store
    /// UnityPurchasing.Initialize has created, so the hooks also act on products that already exist.
    /// </summary>
    public static class StandInStore
    {
        private static readonly object gate = new object();
        private static readonly HashSet<string> owned = new HashSet<string>(StringComparer.Ordinal);
        private static readonly HashSet<string> allowed = new HashSet<string>(StringComparer.Ordinal);
        private static readonly HashSet<string> cancelled = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// From now on the product with this id reports hasReceipt = true (until Reset).
        /// </summary>
        public static void MarkOwned(string productId)
        {
            if (productId == null)
            {
                throw new ArgumentNullException("productId");
            }

            lock (gate)
            {
                owned.Add(productId);
            }
        }

        /// <summary>
        /// The next InitiatePurchase of this id succeeds: the product gets hasReceipt = true and the
        /// listener's ProcessPurchase is called. One purchase only; calling it again before that
        /// purchase does not allow a second one.
        /// </summary>
        public static void AllowPurchase(string productId)
        {
            if (productId == null)
            {
                throw new ArgumentNullException("productId");
            }

            lock (gate)
            {
                allowed.Add(productId);
            }
        }

        /// <summary>
        /// The next declined purchase of this id is declined as cancelled by the user
        /// (UserCancelled). One purchase only; the product gets no receipt.
        /// </summary>
        public static void CancelPurchase(string productId)
        {
            if (productId == null)
            {
                throw new ArgumentNullException("productId");
            }

            lock (gate)
            {
                cancelled.Add(productId);
            }
        }

        /// <summary>
        /// Forgets every owned, allowed and cancelled id: all products, existing or new, report
        /// hasReceipt = false and every purchase is declined again.
        /// </summary>
        public static void Reset()
        {
            lock (gate)
            {
                owned.Clear();
                allowed.Clear();
                cancelled.Clear();
            }
        }

        internal static bool IsOwned(string productId)
        {
            lock (gate)
            {
                return productId != null && owned.Contains(productId);
            }
        }

        /// <summary>
        /// Uses up a cancel set by CancelPurchase for this id; false if none was set.
        /// </summary>
        internal static bool TryCancelPurchase(string productId)
        {
            lock (gate)
            {
                return productId != null && cancelled.Remove(productId);
            }
        }

        /// <summary>
        /// Uses up an allowed purchase of this id and marks the id owned; false if none was allowed.
        /// </summary>
        internal static bool TryCompleteAllowedPurchase(string productId)
        {
            lock (gate)
            {
                if (productId == null || !allowed.Remove(productId))
                {
                    return false;
                }

                owned.Add(productId);
                return true;
            }
        }
    }
}
