// Stand-in for the OpenIAB store billing plug-in (OnePF), which is not here: there is no store, so
// a purchase answers unpaid (purchaseFailedEvent) unless a test has let payments through with
// standInAcceptsPayment. As with the plug-in, the store answers later, through the events of
// OpenIABEventManager on its next frame. Only the members IAPManager calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class Purchase
    {
        public Purchase(string sku)
        {
            Sku = sku;
        }

        public string Sku { get; private set; }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }

    public class Inventory
    {
        readonly List<Purchase> purchases = new List<Purchase>();

        public List<Purchase> GetAllPurchases()
        {
            // Always empty, since nothing in this stub ever adds a purchase.
            return new List<Purchase>(purchases);
        }
    }

    public static class OpenIAB
    {
        static readonly Dictionary<string, string> skus = new Dictionary<string, string>();

        /// <summary>The stand-in's own, for a test only: let the next purchases be paid.</summary>
        public static bool standInAcceptsPayment;

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            skus[storeName + "/" + storeSku] = sku;
        }

        public static void init(Options options)
        {
            // The options are ignored and billing is always reported supported; the plug-in raises
            // billingNotSupportedEvent when it finds no store.
            OpenIABEventManager.Answer(() => OpenIABEventManager.billingSupportedEvent?.Invoke());
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            bool paid = standInAcceptsPayment;
            OpenIABEventManager.Answer(() =>
            {
                if (paid)
                    OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase(sku));
                else
                    OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "Not paid: there is no store here");
            });
        }

        public static void consumeProduct(Purchase purchase)
        {
            // Consuming always succeeds, so consumePurchaseFailedEvent is never raised here.
            OpenIABEventManager.Answer(() => OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase));
        }
    }

    public class OpenIABEventManager : MonoBehaviour
    {
        static readonly Queue<Action> answers = new Queue<Action>();

        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
        public static Action<Purchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;

        internal static void Answer(Action answer)
        {
            answers.Enqueue(answer);
        }

        void Update()
        {
            for (int n = answers.Count; n > 0; n--)
                answers.Dequeue()();
        }
    }
}
