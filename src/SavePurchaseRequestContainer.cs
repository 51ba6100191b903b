/*
 * Builds purchase payloads. SavePurchaseRequestData records the premium money gained and the
 * product. The validation types unpack the store receipt kept as a JSON string on IapProduct: the
 * Android form parses its Payload a second time and forwards the signature and the raw product
 * json with the app identifier; the iOS form forwards the Payload text with the advertising id and
 * bundle. CreateValidationRequestData is the factory for validation payloads.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class SavePurchaseRequestData : WebsocketRequestData
{
    [JsonProperty("premium_money")]    public int PremiumMoney;
    [JsonProperty("data")]    public string ProductData;
    [JsonProperty("should_verify")]    public bool ShouldVerify;

    public SavePurchaseRequestData (int amount, IapProduct product, bool shouldVerify)
    {
        PremiumMoney = amount;
        // The product is turned into a JSON string and stored in a string field, so it ends up as
        // an encoded string inside the outer JSON.
        ProductData = JsonConvert.SerializeObject(product);
        ShouldVerify = shouldVerify;
    }
}

[System.Serializable]
public class AndroidPurchaseValidationRequestData : PurchaseValidationRequestData
{
    [JsonProperty("receipt")]    public Dictionary<string, string> Receipt;
    [JsonProperty("publicKey")]    public string PublicKey;
   
    public AndroidPurchaseValidationRequestData (IapProduct product)
    {
        Receipt = GetPurchaseReceiptData(product);
        PublicKey = AppUtil.GetPublicKey();
    }
    
    private Dictionary<string, string> GetPurchaseReceiptData (IapProduct product)
    {
        // JObject.Parse throws on a malformed receipt, and a receipt without a Payload key leaves
        // parsedPayload null, so its ToString call throws.
        JObject parsedReceiptContainer = JObject.Parse (product.receipt);
        JToken parsedPayload = parsedReceiptContainer ["Payload"];
        // The Payload value is itself JSON text, so its ToString output is parsed again to reach
        // signature and json.
        JObject parsedPayloadContainer = JObject.Parse (parsedPayload.ToString ());
        JToken signatureJson = parsedPayloadContainer ["signature"];
        JToken rawJsonProduct = parsedPayloadContainer ["json"];
        // Keys here are what the server reads: gameBundle, data for the raw product json and
        // signature.
        Dictionary<string, string> purchaseInfo = new Dictionary<string, string>
        {
            {"gameBundle", AppUtil.GetAppIdentifier() },
            {"data", rawJsonProduct.ToString()},
            {"signature", signatureJson.ToString()}
        };
        return purchaseInfo;
    }
}

[System.Serializable]
public class IosPurchaseValidationRequestData : PurchaseValidationRequestData
{
    [JsonProperty("receipt")]    public string Receipt;
    [JsonProperty("advertisingId")]    public string AdvertisingId;
    [JsonProperty("gameBundle")]    public string GameBundle;

    public IosPurchaseValidationRequestData (IapProduct product)
    {
        JObject parsedReceiptContainer = JObject.Parse (product.receipt);
        JToken parsedPayload = parsedReceiptContainer ["Payload"];
        // Unlike the Android form, the Payload text is sent as is, without a second parse.
        Receipt = parsedPayload.ToString();
        AdvertisingId = AppUtil.GetAppAdvertisingId();
        GameBundle = AppUtil.GetAppIdentifier();
    }
}

[System.Serializable]
public class PurchaseValidationRequestData : DataContainer
{
    public PurchaseValidationRequestData ()
    {
    }

    /// <summary>
    /// Returns an AndroidPurchaseValidationRequestData built from the product.
    /// </summary>
    public static PurchaseValidationRequestData CreateValidationRequestData(IapProduct product)
    {

        return new AndroidPurchaseValidationRequestData(product);
    }
}
