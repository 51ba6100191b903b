/// <summary>
/// A bought store product as the game handles it: the store's product id and title, the price the
/// player paid and the store receipt. It is sent to the server as JSON with the purchase.
/// </summary>
public class IapProduct
{
    public string id;
    public string name;
    public float priceValue;
    public string currencyCode;
    public string receipt;
}
