/// <summary>
/// Codes shared by the shop and PurchaseInterface: the label returned for an unknown product, and
/// the purchase-history fields GetRirekiPurchaseData can read.
/// </summary>
public static class ShopManager
{
	public enum ErrorCode
	{
		PRODUCT_ERROR = -1,
	}

	public enum RirekiParamType
	{
		PACKAGE_NAME,
		ORDER_ID,
		DEV_PAYLOAD,
		SKU_TYPE,
		PURCHASE_TOKEN,
		SIGNATURE,
		ORIGINAL_JSON,
		PURCHASE_TIME,
		USER_ID,
	}
}
