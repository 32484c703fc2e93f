/*
 * Holds one shop product: its name, store id, type, store overrides and displayed value, plus the
 * price fields that Purchaser fills in from the store.
 */
using UnityEngine.Purchasing;

public class ShopElement {
	public ShopProductNames productName;
	public int order;
	public string storeID;
	public ProductType productType;
	public string overrideGooglePlay;
	public string overrideIOS;
	public string priceString = "NA";
	public int value;

	public int price;
	public string isoCurrencyCode;

	public ShopElement(ShopProductNames _productName, string _storeId, ProductType _productType, int _value, string _overrideGooglePlay = "", string _overrideIOS = "") {
		productName = _productName;
		storeID = _storeId;
		productType = _productType;
		overrideGooglePlay = _overrideGooglePlay;
		overrideIOS = _overrideIOS;
		// order is the product name's enum value, which Purchaser's index getters compare against.
		order = (int)_productName;
		value = _value;
	}
}
