/*
 * In-app purchase handler that accepts only the SKUs listed in validSkus, finishes each completed
 * purchase and reports success through GoogleMobileAdsDemoScript.OutputMessage; AndroidPublicKey
 * returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoHandler : IInAppPurchaseHandler
{
    private readonly string[] validSkus = new string[]
    {
        "android.test.purchased",
    };

    public GoogleMobileAdsDemoHandler()
    {
    }

    public void OnInAppPurchaseFinished(IInAppPurchaseResult result)
    {
        result.FinishPurchase();
        // Add code to credit user.
        GoogleMobileAdsDemoScript.OutputMessage = "Purchase Succeeded! Credit user here.";
    }

    public bool IsValidPurchase(string sku)
    {
        // Exact, case-sensitive match against the list; any other SKU, including null, returns
        // false.
        foreach (string validSku in validSkus)
        {
            if (sku == validSku)
            {
                return true;
            }
        }
        return false;
    }

    public string AndroidPublicKey
    {
        get { return null; }
    }
}
