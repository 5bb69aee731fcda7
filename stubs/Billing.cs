// Stand-in for the in-app billing service (outside code): a plain replacement written from its
// callers. Every purchase answers unpaid; nothing here ever marks an item bought.
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseCanceled(string id);
}

public static class PELDERIXInAppPurchases
{
    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Purchase " + id + ": not paid");
        listener.PurchaseCanceled(id);
    }
}
