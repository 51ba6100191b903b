using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Decides whether a store purchase was really paid before its diamonds are credited. The game's
/// server checks receipts, and no server answers in local play, so here a purchase is only valid
/// when the store stand-in completed it as paid (its test hook) and left a receipt with a
/// transaction id; everything else answers false.
/// </summary>
public class IAPValidator
{
    private static IAPValidator instance;
    public static IAPValidator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPValidator();
            }
            return instance;
        }
    }

    /// <summary>
    /// The callback runs once, before this returns.
    /// </summary>
    public void ValidatePurchase(IapProduct product, Action<bool> validationResultCallback)
    {
        bool isValid = IsPaid(product);
        if (!isValid)
        {
            Debug.Log("IAPValidator: purchase not validated: " + (product != null ? product.id : "no product"));
        }

        if (validationResultCallback != null)
        {
            validationResultCallback(isValid);
        }
    }

    private bool IsPaid(IapProduct product)
    {
        if (product == null || string.IsNullOrEmpty(product.receipt) || !UnityPurchasing.TestPurchasesSucceed)
        {
            return false;
        }

        try
        {
            JToken transactionId = JObject.Parse(product.receipt)["TransactionID"];
            return transactionId != null && transactionId.ToString().Length > 0;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
