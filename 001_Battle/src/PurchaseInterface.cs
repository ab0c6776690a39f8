/*
 * Wraps the Prime31 GoogleIAB plugin in one persistent Unity component that loads the product
 * list, tracks billing support, queries inventory and runs purchases one request at a time.
 * Callers run CreateInstance, then Initialize, which builds the SKU array from g_db.ShopParam and
 * calls GoogleIAB.init; the billing events then set initializeFinished and useGoogleIAB.
 * ActivateItem queries inventory for those SKUs, and the success handler replaces the static
 * purchase and SKU lists that the Item* and GetRirekiPurchaseData accessors read. BuyRequest sets
 * _isRequest to 1, and the purchase events move it to 2 on success or 3 on failure, leaving
 * purchase data, signature and error details in static fields that callers poll.
 */
using UnityEngine;
using System.Collections.Generic;
using TBsys;
using Prime31;

public class PurchaseInterface : MonoBehaviour
{
	/// <summary>
	/// Product ids sent to GoogleIAB.queryInventory; filled only by ItemDBList during Initialize.
	/// </summary>
	private string[] skus;
    /// <summary>
    /// Set true by both billingSupportedEvent and billingNotSupportedEvent, so it only means the
    /// init call has answered; useGoogleIAB tells which answer came.
    /// </summary>
    private bool initializeFinished;
    private bool useGoogleIAB;
    private bool _bPurchase;
    /// <summary>
    /// Purchase request state: 0 before any request, 1 from BuyRequest until an answer arrives, 2
    /// after purchaseSucceededEvent, 3 after purchaseFailedEvent; nothing in this class sets it
    /// back to 0.
    /// </summary>
    protected int _isRequest = 0;

	private static PurchaseInterface instance;

    /// <summary>
    /// True from ActivateItem until queryInventorySucceededEvent or queryInventoryFailedEvent
    /// clears it; InventryRequestEnd reports the inverse.
    /// </summary>
    private bool isQueryInventryProcess;
    /// <summary>
    /// Static, so the lists outlive the component; Initialize resets both to empty lists and a
    /// successful inventory query replaces them with the store's lists.
    /// </summary>
    private static List<GooglePurchase> googlePurchaseList;
    private static List<GoogleSkuInfo> googleSkuInfoList;
    /// <summary>
    /// Cleared by BuyRequest and filled by purchaseCompleteAwaitingVerificationEvent, together with
    /// googlePurchaseData.
    /// </summary>
    private static string googleSignature;
    /// <summary>
    /// Error text and response code are written only by purchaseFailedEvent and are not cleared by
    /// a new BuyRequest.
    /// </summary>
    private static string purchaseErrorMessage;
    private static int purchaseErrorCode;
    private string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    private static string googlePurchaseData = string.Empty;
    /// <summary>
    /// Kept so purchaseFailedEvent can send a consume for the product of the last BuyRequest, since
    /// the failure event carries no product id.
    /// </summary>
    private static string purchaseCurrentProductId = string.Empty;

    public bool IsPurchased
    {
        get { return _bPurchase;}
        set { _bPurchase = value;}
    }

    public static PurchaseInterface Inst
    {
		get { return instance; }
    }

    public int PurchaseProcess_State
    {
        get { return _isRequest;}
    }

    /// <summary>
    /// True in every state except 1, so it is also true before any purchase was requested (state
    /// 0).
    /// </summary>
    public bool IsRequestEnd()
    {
        return(_isRequest == 1)?false:true;
    }

    /// <summary>
    /// Builds the component only when no instance exists; the GameObject survives scene loads, and
    /// because OnDisable clears instance a later call can create a new one.
    /// </summary>
    public static void CreateInstance()
    {

        if(Inst == null)
        {
            GameObject obj = new GameObject();
            obj.name = "PurchaseInterface";
    	   instance = (PurchaseInterface)obj.AddComponent<PurchaseInterface>();
            DontDestroyOnLoad(obj);
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

	/// <summary>
	/// Returns 0 until Initialize has run; after Initialize it is the number of SKUs returned by
	/// the last successful inventory query.
	/// </summary>
	public  int ItemCount()
	{
		if(googleSkuInfoList != null){
			Debug.Log("PurchaseInterface count :" + googleSkuInfoList.Count.ToString());
			return googleSkuInfoList.Count;
		}else{
			Debug.Log("PurchaseInterface count : null");
			return 0;
		}
	}

	/// <summary>
	/// Like the other Item* accessors, n must lie in 0..Count-1; an out-of-range index or missing
	/// list yields an empty string instead of throwing.
	/// </summary>
	public string ItemTitle(int n)
	{	
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemTitle :" + googleSkuInfoList[n].title);
			return googleSkuInfoList[n].title;
		}else{
			Debug.Log("PurchaseInterface ItemTitle : null ");
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns the store's price string for entry n, or "0" when the index is out of range or no
	/// list exists.
	/// </summary>
	public string ItemPrice(int n)
	{	
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemPrice" + googleSkuInfoList[n].price);
			return googleSkuInfoList[n].price;
		}else{
			Debug.Log("PurchaseInterface ItemPrice null");
			return "0";
		}
	}
	
	public string ItemPriceMicro(int n)
	{	
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemPriceMicro" + googleSkuInfoList[n].priceAmountMicros);
			return googleSkuInfoList[n].price;
		}else{
			Debug.Log("PurchaseInterface ItemPriceMicro null");
			return "0";
		}
	}

	/// <summary>
	/// Returns the currency code of entry n, or an empty string when the index is out of range.
	/// </summary>
	public string ItemCurrencyCode(int n)
	{
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemPrice" + googleSkuInfoList[n].price);
			return googleSkuInfoList[n].priceCurrencyCode;
		}else{
			Debug.Log("PurchaseInterface currencyCode null");
			return string.Empty;
		}
	}

	/// <summary>
	/// Ignores n and returns the same fixed symbol for every item, whatever the SKU list holds.
	/// </summary>
	public string ItemCurrencySymbol(int n)
	{
		Debug.Log("PurchaseInterface currencySymbol null");
		
		return "￥";
	}

	public string ItemType(int n)
	{	
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemType :" + googleSkuInfoList[n].type);
			return googleSkuInfoList[n].type;
		}else{
			Debug.Log("PurchaseInterface ItemType null");
			return string.Empty;
		}
	}

	public string ItemDescription(int n)
	{
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface Itemdescription :" + googleSkuInfoList[n].description);
			return googleSkuInfoList[n].description;
		}else{
			Debug.Log("PurchaseInterface Itemdescription null");
			return string.Empty;
		}
	}
	public string ItemProductId(int n)
	{	
		if(googleSkuInfoList != null && googleSkuInfoList.Count > n && n >= 0){
			Debug.Log("PurchaseInterface ItemproductId :" + googleSkuInfoList[n].productId);
			return googleSkuInfoList[n].productId;
		}else{
			Debug.Log("PurchaseInterface ItemproductId null");
			return string.Empty;
		}
	}

	/// <summary>
	/// Clears the previous purchase data and signature first so GetPurchase and GetSignature never
	/// return values left over from an earlier purchase; the outcome arrives later through the
	/// purchase events.
	/// </summary>
	public void BuyRequest(string productId)
	{	
        _isRequest = 1;
        googlePurchaseData = string.Empty;
        googleSignature = string.Empty;
        purchaseCurrentProductId = productId;
		Debug.Log("purchaseProduct BuyRequest : " + productId);
		GoogleIAB.purchaseProduct(productId);
	}

    /// <summary>
    /// Linear search over ShopParam rows; returns the index of the first row whose product id
    /// matches, e.g. a match in row 2 returns 2, or ShopManager.ErrorCode.PRODUCT_ERROR cast to int
    /// when no row matches.
    /// </summary>
    public int GetPlattformParamLabel(string productId)
    {
        int result = (int)ShopManager.ErrorCode.PRODUCT_ERROR;
        for(int i = 0; i < g_db.ShopParam.GetSize(); i++)
        {
            if(productId.Equals(g_db.ShopParam.get_product_id(i)))
            {
                return i;
            }
        }
        return result;
    }

    public static string GetPurchase()
    {
        return googlePurchaseData;
    }

	public bool IsInitialized()
	{
        return initializeFinished;
	}
    /// <summary>
    /// Marks the query as running before checking useGoogleIAB, and resets _bPurchase so only the
    /// coming inventory result can set it true again.
    /// </summary>
    public void  ActivateItem()
    {
        isQueryInventryProcess = true;
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("ActivateItem : " + useGoogleIAB.ToString());
        } 
        if(useGoogleIAB)
        {
            _bPurchase = false;
		    GoogleIAB.queryInventory(skus);
        }
    }

    public bool InventryRequestEnd()
    {
        return (isQueryInventryProcess)?false:true;
    }

    public static string GetSignature()
    {
        return googleSignature;
    }

    public static string GetErrorMessage()
    {
        return purchaseErrorMessage;
    }

    public static int GetErrorResponse()
    {
        return purchaseErrorCode;
    }

	/// <summary>
	/// Order matters: the lists and flags are reset and the SKU array is built before
	/// GoogleIAB.init, so the SKUs exist by the time a billing event allows ActivateItem to query
	/// them.
	/// </summary>
	public void Initialize(){

        googleSkuInfoList = new List<GoogleSkuInfo>();
        googlePurchaseList = new List<GooglePurchase>();

		initializeFinished = false;
        useGoogleIAB = false;
		ItemDBList();
		GoogleIAB.init( base64EncodedPublicKey );
	}
	/// <summary>
	/// Skips rows whose product id is empty; rows with ids "a", "", "b" give skus {"a", "b"}.
	/// </summary>
	private void ItemDBList()
	{

	    List<string> itemProductIdsList = new List<string> ();

		for(int i = 0; i < g_db.ShopParam.GetSize(); i++)
		{
			if(g_db.ShopParam.get_product_id(i) != string.Empty )
			{
				itemProductIdsList.Add(g_db.ShopParam.get_product_id(i));
				Debug.Log("Android Items : " + g_db.ShopParam.get_product_id(i));
			}
		}

        skus = itemProductIdsList.ToArray();
	}

	void OnEnable()
	{
		// Each of the nine handlers subscribed here is removed in OnDisable, so enabling the
		// component again does not register a handler twice.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Clearing the static instance lets CreateInstance build a new component after this one is
		// disabled.
		instance = null;

		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void OnApplicationQuit()
	{
		// Releases the billing service binding when the application quits.
		GoogleIAB.unbindService();
	}

	void billingSupportedEvent()
	{
        initializeFinished = true;
        useGoogleIAB = true;
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
        initializeFinished = true;
        useGoogleIAB = false;
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        // The parameter skus hides the field of the same name, so this handler replaces only the
        // two static lists, never the SKU array used for queries.
        isQueryInventryProcess = false;
        Debug.Log($"queryInventorySucceededEvent. total purchases: {purchases.Count}, total skus: {skus.Count}");
        Utils.logObject( purchases );
        Utils.logObject( skus );
        googlePurchaseList = purchases;
        googleSkuInfoList = skus;

        // Any returned purchase sets _bPurchase; the purchases are only logged here, and consuming
        // them is left to UpdatePurchaseDataConsume.
        if(googlePurchaseList.Count > 0)
        {
            _bPurchase = true;
            for(int j = 0; j < googlePurchaseList.Count; j++)
            {
                Debug.Log("Consume Item :" + googlePurchaseList[j].productId);
                var diviceLogState = (int)googlePurchaseList[j].purchaseState;
                if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
                    TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("GooglePurchase :" +googlePurchaseList[j].productId + " state :" + diviceLogState.ToString());
                }
            }
        }
	}

    /// <summary>
    /// Sends a consume request for every purchase from the last inventory query; the results come
    /// back through the consume events, which only log.
    /// </summary>
    public void UpdatePurchaseDataConsume()
    {
        if(googlePurchaseList != null)
        {
            var count = googlePurchaseList.Count;
            if(count > 0)
            {

                for(int j = 0; j < count; j++)
                {
                    GoogleIAB.consumeProduct(googlePurchaseList[j].productId);
                }
            }
        }        
    }

    /// <summary>
    /// Returns one field of the first purchase whose product id matches and whose state is
    /// Purchased, chosen by rirekiParamType; with no such purchase, or a type that matches no
    /// branch, the result is an empty string.
    /// </summary>
    public string GetRirekiPurchaseData(int rirekiParamType,string productId)
    {
        string result = string.Empty;
        if(googlePurchaseList != null)
        {
            var count = googlePurchaseList.Count;
            if(count > 0)
            {
                for(int j = 0; j < count; j++)
                {
                    if(googlePurchaseList[j].productId == productId)
                    {
                        if( googlePurchaseList[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
                        {
                            if(rirekiParamType == (int)ShopManager.RirekiParamType.PACKAGE_NAME)
                            {
                                return googlePurchaseList[j].packageName;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.ORDER_ID)
                            {
                                return googlePurchaseList[j].orderId;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.DEV_PAYLOAD)
                            {
                                return googlePurchaseList[j].developerPayload;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.SKU_TYPE)
                            {
                                return googlePurchaseList[j].type;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.PURCHASE_TOKEN)
                            {
                                return googlePurchaseList[j].purchaseToken;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.SIGNATURE)
                            {
                                return googlePurchaseList[j].signature;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.ORIGINAL_JSON)
                            {
                                return googlePurchaseList[j].originalJson;
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.PURCHASE_TIME)
                            {
                                // purchaseTime is converted with its default ToString.
                                return googlePurchaseList[j].purchaseTime.ToString();
                            }
                            else if(rirekiParamType == (int)ShopManager.RirekiParamType.USER_ID)
                            {
                                var diviceLogState = (int)googlePurchaseList[j].purchaseState;
                                return diviceLogState.ToString();
                            }
                        }
                    }
                }
            }
        }        
        return result;
    }
    

	void queryInventoryFailedEvent( string error )
	{
		// Clears the running flag so InventryRequestEnd reports true; the purchase and SKU lists
		// keep their previous contents.
		isQueryInventryProcess = false;
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("queryInventoryFailedEvent");
        }
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("Google Verify");
        }
        // Stores the raw purchase data and signature for GetPurchase and GetSignature; _isRequest
        // is left at 1 here and is changed only by the success or failure event.
        googlePurchaseData = purchaseData;
        googleSignature = signature;
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
    }
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("Google Success");
        }
        // State 2 ends the request, then the product is consumed so the same consumable product
        // can be bought again.
        _isRequest = 2;
		Debug.Log( "purchaseSucceededEvent: " + purchase );

        GoogleIAB.consumeProduct(purchase.productId);
	}
	
	void purchaseFailedEvent( string error, int response )
	{
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("Google Failed : " + error + " res :" + response.ToString());
        }
        // State 3 ends the request; the error text and response code stay available through
        // GetErrorMessage and GetErrorResponse.
        _isRequest = 3;
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		
		purchaseErrorMessage = error;
		purchaseErrorCode = response;

        GoogleIAB.consumeProduct(purchaseCurrentProductId);
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("Consume Success GooglePurchase :" + purchase.productId);
        }
		// Consume results are only logged; no state of this class changes.
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
        if(TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null){
            TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("Consume Error  :" + error);
        }
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
