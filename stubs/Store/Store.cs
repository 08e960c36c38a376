// Stands in for the app store's billing (Google Play / App Store): no payment is ever made, so
// every purchase comes back unpaid (cancelled) and a restore finds nothing, unless a test's own
// call has marked the product paid with MarkPaid. It prints "[store] ..." lines.
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.IAP
{
    public static class Store
    {
        private static readonly List<string> paid = new List<string>();

        /// <summary>
        /// Makes the store treat the sku as paid (or, with false, unpaid again), for tests only.
        /// </summary>
        public static void MarkPaid(string sku, bool is_paid = true)
        {
            paid.Remove(sku);
            if (is_paid)
                paid.Add(sku);
        }

        /// <summary>
        /// Asks the player to pay for the sku; true when paid.
        /// </summary>
        public static bool Buy(string sku)
        {
            bool ok = paid.Contains(sku);
            Host.Print("[store] purchase " + sku + ": " + (ok ? "paid" : "cancelled"));
            return ok;
        }

        /// <summary>
        /// The skus this player has paid for.
        /// </summary>
        public static List<string> Restore()
        {
            Host.Print("[store] restore: " + (paid.Count > 0 ? string.Join(", ", paid) : "nothing"));
            return new List<string>(paid);
        }
    }
}
