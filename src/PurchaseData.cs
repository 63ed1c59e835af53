/*
 * Splits a store receipt JSON into its parts. The outer object's Payload goes into receiptIos, and
 * that payload is then parsed as JSON for the Android data and signature.
 */
using UnityEngine;
using System;

internal class PurchaseData
{
    public string inAppPurchaseAndroidData;
    public string inAppDataAndroidSignature;
    public string receiptIos;

    public PurchaseData(string receipt)
    {
        try
        {
            GooglePurchaseReceipt purchaseReceipt = JsonUtility.FromJson<GooglePurchaseReceipt>(receipt);
            receiptIos = purchaseReceipt.Payload;
            // receiptIos is already set here, so if this second parse throws, it keeps the payload
            // while the Android fields are cleared.
            GooglePurchasePayload purchasePayload = JsonUtility.FromJson<GooglePurchasePayload>(purchaseReceipt.Payload);
            inAppPurchaseAndroidData = purchasePayload.json;
            inAppDataAndroidSignature = purchasePayload.signature;
        }
        catch
        {
            Debug.Log("Could not parse receipt: " + receipt);
            inAppPurchaseAndroidData = string.Empty;
            inAppDataAndroidSignature = string.Empty;
        }
    }

    /// <summary>
    /// JsonUtility maps JSON keys to fields by name, so these field names must match the keys
    /// exactly, and the type must be Serializable.
    /// </summary>
    [Serializable]
    private struct GooglePurchasePayload
    {
        public string json;
        public string signature;
    }

    [Serializable]
    private struct GooglePurchaseReceipt
    {
        public string Payload;
    }
}
