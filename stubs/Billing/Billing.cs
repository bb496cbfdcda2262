// Stands in for the app store's billing (in-app purchases and subscriptions). No store is
// reachable here, so it answers unpaid: purchases fail and no subscription is found, unless a
// test has called one of the stand-in-only ...ForTest methods below.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class Billing
{
    private static readonly HashSet<string> paidForTest = new HashSet<string>();
    private static readonly Dictionary<string, DateTime> expiryForTest = new Dictionary<string, DateTime>();

    /// <summary>Asks the store to buy the product; true only when it was paid.</summary>
    public static bool Purchase(string productId)
    {
        if (paidForTest.Contains(productId))
        {
            Console.WriteLine("[billing] " + productId + " paid");
            return true;
        }
        Console.WriteLine("[billing] " + productId + " not paid");
        return false;
    }

    /// <summary>The end of the product's subscription, or null when there is none.</summary>
    public static DateTime? GetSubscriptionExpiry(string productId)
    {
        if (expiryForTest.TryGetValue(productId, out DateTime expiry))
            return expiry;
        return null;
    }

    /// <summary>Stand-in only: makes purchases of the product succeed.</summary>
    public static void SetPaidForTest(string productId)
    {
        paidForTest.Add(productId);
    }

    /// <summary>Stand-in only: gives the product a subscription ending at expiry.</summary>
    public static void SetSubscriptionExpiryForTest(string productId, DateTime expiry)
    {
        expiryForTest[productId] = expiry;
    }

    /// <summary>Stand-in only: back to answering unpaid for everything.</summary>
    public static void ResetForTest()
    {
        paidForTest.Clear();
        expiryForTest.Clear();
    }
}

/// <summary>
/// A buy button's store call: Buy() asks the store for productId and raises onPurchaseComplete
/// only when it was paid.
/// </summary>
public class PurchaseButton : MonoBehaviour
{
    public string productId;
    public UnityEvent onPurchaseComplete = new UnityEvent();

    public void Buy()
    {
        if (Billing.Purchase(productId))
            onPurchaseComplete.Invoke();
    }
}
