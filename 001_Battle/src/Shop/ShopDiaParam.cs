namespace Shop
{
	/// <summary>
	/// One diamond pack as the store lists it: clientId is its place in the store's list, itemIndex
	/// its product id (the key into ShopParam), the price fields as the store reports them.
	/// </summary>
	public class ShopDiaParam
	{
		public int clientId;
		public string itemIndex;
		public string price;
		public string priceCurrencyCode;
		public string priceMicros;
		public string priceSymbol;
	}
}
