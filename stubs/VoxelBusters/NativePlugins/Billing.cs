// Stand-in for the VoxelBusters native plug-in's Billing: the store answers in the next frame; nothing is bought (purchases fail) unless a test marked the product bought.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        private const string LOG_PREFIX = "[Billing]";

        private static readonly HashSet<string> s_bought = new HashSet<string>();

        public static event Action<BillingProduct[], string> DidFinishProductsRequestEvent;
        public static event Action<BillingTransaction[], string> DidReceiveTransactionInfoEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>The stand-in's way for a test to have the player own a product.</summary>
        internal static void MarkBought(string p_productIdentifier)
        {
            s_bought.Add(p_productIdentifier);
        }

        internal static void Reset()
        {
            s_bought.Clear();
            DidFinishProductsRequestEvent = null;
            DidReceiveTransactionInfoEvent = null;
            DidFinishRestoringPurchasesEvent = null;
        }

        /// <summary>Answers with the products asked for, as the store lists them.</summary>
        public void RequestForBillingProducts(BillingProduct[] p_products)
        {
            BillingProduct[] products = p_products ?? new BillingProduct[0];
            Debug.Log(LOG_PREFIX + " Products requested: " + products.Length + ".");
            Engine.Later(() => DidFinishProductsRequestEvent?.Invoke(products, null));
        }

        /// <summary>Answers with a restored transaction for each product bought.</summary>
        public void RestoreCompletedTransactions()
        {
            Debug.Log(LOG_PREFIX + " Restoring purchases.");
            BillingTransaction[] restored = s_bought.Select(id => new BillingTransaction(id, eBillingTransactionState.RESTORED, null)).ToArray();
            Engine.Later(() => DidFinishRestoringPurchasesEvent?.Invoke(restored, null));
        }

        public bool IsProductPurchased(string p_productIdentifier)
        {
            return s_bought.Contains(p_productIdentifier);
        }

        public bool IsProductPurchased(BillingProduct p_product)
        {
            return p_product != null && IsProductPurchased(p_product.ProductIdentifier);
        }

        /// <summary>The purchase fails as not bought, unless a test marked the product bought; an unknown product is an error.</summary>
        public void BuyProduct(BillingProduct p_product)
        {
            if (p_product == null)
            {
                Debug.Log(LOG_PREFIX + " Purchase of an unknown product.");
                Engine.Later(() => DidReceiveTransactionInfoEvent?.Invoke(null, "The product is not available."));
                return;
            }
            string id = p_product.ProductIdentifier;
            bool bought = IsProductPurchased(id);
            Debug.Log(LOG_PREFIX + " Purchase of " + id + ": " + (bought ? "purchased." : "not bought."));
            BillingTransaction transaction = new BillingTransaction(id, bought ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED, bought ? null : "The purchase was not completed.");
            Engine.Later(() => DidReceiveTransactionInfoEvent?.Invoke(new[] { transaction }, null));
        }
    }
}
