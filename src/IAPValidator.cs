using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Decides whether a store purchase was really paid before its diamonds are credited. The game's
/// server checks receipts, and no server answers in local play, so here a purchase is only valid
/// when the store left a receipt with a transaction id; everything else answers false. Each
/// validation is reported to analytics with its response code.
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
        if (product != null)
        {
            string responseCode = ((int)(isValid ? IAPValidationResult.Validated : IAPValidationResult.NotValidated)).ToString();
            AnalyticsManager.SendAlleTroPurchaseEvent(product.name, product.id, product.priceValue.ToString(CultureInfo.InvariantCulture), responseCode, PremiumSaleManager.Instance.IsCurrentSaleActive());
        }

        if (validationResultCallback != null)
        {
            validationResultCallback(isValid);
        }
    }

    private bool IsPaid(IapProduct product)
    {
        if (product == null || string.IsNullOrEmpty(product.receipt))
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
