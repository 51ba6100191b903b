/*
 * Reply holding the active premium sale, read from active_sale.
 */
using Newtonsoft.Json;

[System.Serializable]
public class SaleInfoResponseData {
	[JsonProperty("active_sale")]	public PremiumSaleContainer ActiveSale;
}
