// Stand-in for the OnePF "OpenIAB" in-app billing SDK (namespace OnePF), limited to what
// src/clIAPManager.cs calls. It is a plain stand-in: there is no store, network, account or
// payment behind it, and nothing is ever bought by it.
//
// Behaviour (UNPAID):
//   init                -> billingSupportedEvent
//   purchaseProduct     -> purchaseFailedEvent(UnpaidErrorCode, message), unless a test called
//                          OpenIAB.TestApproveNextPurchase() first: then ONLY that one purchase
//                          succeeds (purchaseSucceededEvent with a Purchase for the sku) and the
//                          sku is owned for the rest of the process.
//   queryInventory      -> queryInventorySucceededEvent with an Inventory holding the owned
//                          purchases (empty unless a test approved one) and no SkuDetails.
//   restoreTransactions -> transactionRestoredEvent per owned sku, then restoreSucceededEvent.
//   consumeProduct      -> consumePurchaseSucceededEvent if owned (and no longer owned),
//                          else consumePurchaseFailedEvent.
// No event is raised inside the call that causes it: as a real store answers later, events are
// queued and raised on the next frame by the stand-ins' shared SdkEventPump (stubs/SdkEvents.cs),
// or whenever a host or test calls OpenIAB.DeliverPendingEvents(); they go to the handlers
// subscribed at that time. What a call changes (the approval used up, the sku owned) changes at
// once. Nothing in stubs/, src/, content/ or host/ calls TestApproveNextPurchase; UnityHost.Reset
// calls TestReset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public Purchase(string sku) { Sku = sku; }
        public string Sku { get; private set; }
        public override string ToString() { return "Purchase(sku=" + Sku + ")"; }
    }

    public class SkuDetails
    {
        public SkuDetails(string sku, string price) { Sku = sku; Price = price; }
        public string Sku { get; private set; }
        public string Price { get; private set; }
    }

    public class Inventory
    {
        private readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        public Inventory(IEnumerable<Purchase> owned)
        {
            foreach (var p in owned) purchases[p.Sku] = p;
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return sku != null && purchases.TryGetValue(sku, out p) ? p : null;
        }

        // No store catalogue here, so there are no details (and no price) for any sku.
        public SkuDetails GetSkuDetails(string sku) { return null; }

        public override string ToString()
        {
            return "Inventory(purchases: [" + string.Join(", ", purchases.Keys) + "])";
        }
    }

    public static class OpenIABEventManager
    {
#pragma warning disable CS0067 // the not-supported / failed events are never raised by this stand-in
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;
#pragma warning restore CS0067

        internal static readonly SdkEventQueue pending = new SdkEventQueue();

        internal static void BillingSupported() { pending.Post(() => billingSupportedEvent?.Invoke()); }
        internal static void QueryInventorySucceeded(Inventory i) { pending.Post(() => queryInventorySucceededEvent?.Invoke(i)); }
        internal static void PurchaseSucceeded(Purchase p) { pending.Post(() => purchaseSucceededEvent?.Invoke(p)); }
        internal static void PurchaseFailed(int code, string msg) { pending.Post(() => purchaseFailedEvent?.Invoke(code, msg)); }
        internal static void ConsumeSucceeded(Purchase p) { pending.Post(() => consumePurchaseSucceededEvent?.Invoke(p)); }
        internal static void ConsumeFailed(string msg) { pending.Post(() => consumePurchaseFailedEvent?.Invoke(msg)); }
        internal static void TransactionRestored(string sku) { pending.Post(() => transactionRestoredEvent?.Invoke(sku)); }
        internal static void RestoreSucceeded() { pending.Post(() => restoreSucceededEvent?.Invoke()); }
    }

    public static class OpenIAB
    {
        /// <summary>Error code passed to purchaseFailedEvent for every unpaid purchase.</summary>
        public const int UnpaidErrorCode = 1;
        public const string UnpaidErrorMessage = "Not purchased: stand-in store, no payment is possible here";

        private static bool approveNext;
        private static readonly List<Purchase> owned = new List<Purchase>();

        /// <summary>Every sku passed to purchaseProduct, in order (for tests and hosts).</summary>
        public static readonly List<string> PurchaseRequests = new List<string>();

        /// <summary>Test hook: makes ONLY the next purchaseProduct call succeed.</summary>
        public static void TestApproveNextPurchase() { approveNext = true; }

        /// <summary>Test hook: forgets the pending approval, owned skus, recorded requests and queued events.</summary>
        public static void TestReset()
        {
            approveNext = false;
            owned.Clear();
            PurchaseRequests.Clear();
            OpenIABEventManager.pending.Clear();
        }

        /// <summary>Raises every queued event now, including any they cause; returns how many.</summary>
        public static int DeliverPendingEvents() { return OpenIABEventManager.pending.Drain(); }

        public static void init(Options options)
        {
            Debug.Log("OpenIAB (stand-in): init, billing supported, no store behind it");
            OpenIABEventManager.BillingSupported();
        }

        public static void purchaseProduct(string sku)
        {
            PurchaseRequests.Add(sku);
            if (approveNext)
            {
                approveNext = false;
                var purchase = new Purchase(sku);
                if (!owned.Any(p => p.Sku == sku)) owned.Add(purchase);
                Debug.Log("OpenIAB (stand-in): purchase of " + sku + " approved by test hook");
                OpenIABEventManager.PurchaseSucceeded(purchase);
                return;
            }
            Debug.Log("OpenIAB (stand-in): purchase of " + sku + " failed, unpaid");
            OpenIABEventManager.PurchaseFailed(UnpaidErrorCode, UnpaidErrorMessage);
        }

        public static void queryInventory() { OpenIABEventManager.QueryInventorySucceeded(new Inventory(owned)); }

        public static void queryInventory(string[] skus) { queryInventory(); }

        public static void restoreTransactions()
        {
            Debug.Log("OpenIAB (stand-in): restore, " + (owned.Count == 0 ? "nothing owned" : owned.Count + " owned"));
            foreach (var p in owned.ToArray()) OpenIABEventManager.TransactionRestored(p.Sku);
            OpenIABEventManager.RestoreSucceeded();
        }

        public static void consumeProduct(Purchase purchase)
        {
            int i = purchase == null ? -1 : owned.FindIndex(p => p.Sku == purchase.Sku);
            if (i < 0)
            {
                OpenIABEventManager.ConsumeFailed("Not owned: " + (purchase == null ? "null" : purchase.Sku));
                return;
            }
            owned.RemoveAt(i);
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
    }
}
