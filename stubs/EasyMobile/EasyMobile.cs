// Stand-in for Easy Mobile (EasyMobile): RuntimeManager, InAppPurchasing, IAPProduct, Advertising, AutoAdLoadingMode,
// Notifications, StoreReview. Not the library: local answers, each action printing one line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile {
    /// <summary>Starts the services.</summary>
    public static class RuntimeManager {
        static bool initialized;
        static RuntimeManager() { Engine.Resetting += () => initialized = false; }

        public static void Init() {
            initialized = true;
            Engine.Log("[RuntimeManager] Init");
        }

        public static bool IsInitialized() { return initialized; }
    }

    /// <summary>A store product.</summary>
    public class IAPProduct {
        public string Name { get; }
        public IAPProduct(string name) { Name = name; }
    }

    /// <summary>Purchases: billing answers unpaid, so nothing is owned and every purchase fails;
    /// only a test may mark a product owned (MarkOwnedForTest).</summary>
    public static class InAppPurchasing {
        static readonly HashSet<string> owned = new HashSet<string>();
        static InAppPurchasing() {
            Engine.Resetting += () => { owned.Clear(); PurchaseCompleted = null; PurchaseFailed = null; };
        }

        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;

        public static bool IsProductOwned(string productName) { return owned.Contains(productName); }

        public static void Purchase(string productName) {
            Engine.Log("[InAppPurchasing] Purchase " + productName + ": failed, billing answers unpaid");
            PurchaseFailed?.Invoke(new IAPProduct(productName));
        }

        /// <summary>Stand-in member for tests: the product counts as owned from now on.</summary>
        public static void MarkOwnedForTest(string productName) { owned.Add(productName); }
    }

    public enum AutoAdLoadingMode { None, LoadAllDefinedPlacements }

    /// <summary>Ads: an interstitial is ready while all defined placements load automatically.</summary>
    public static class Advertising {
        static AutoAdLoadingMode mode;
        static Advertising() { Engine.Resetting += () => mode = AutoAdLoadingMode.None; }

        public static AutoAdLoadingMode AutoAdLoadingMode {
            get { return mode; }
            set {
                mode = value;
                Engine.Log("[Advertising] AutoAdLoadingMode " + value);
            }
        }

        public static bool IsInterstitialAdReady() { return mode == AutoAdLoadingMode.LoadAllDefinedPlacements; }

        public static void ShowInterstitialAd() { Engine.Log("[Advertising] ShowInterstitialAd"); }
    }

    public static class Notifications {
        public static void Init() { Engine.Log("[Notifications] Init"); }
    }

    /// <summary>Rating prompt: the store allows it once a session here.</summary>
    public static class StoreReview {
        static bool requested;
        static StoreReview() { Engine.Resetting += () => requested = false; }

        public static bool CanRequestRating() { return !requested; }

        public static void RequestRating() {
            requested = true;
            Engine.Log("[StoreReview] RequestRating");
        }
    }
}
