/*
 * A single persistent billing manager built on OpenIAB. Bind runs before the first scene loads: it
 * reuses an existing IAPManager or creates one, adds an OpenIABEventManager if none exists and
 * keeps the object across scenes. Start maps the product ids and initialises billing.
 * PurchaseProduct starts a purchase and records the caller, and the event handlers consume each
 * successful purchase and pass the purchase and consume results to that caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using OnePF;

public class IAPManager : MonoBehaviour
{
	public const string NO_ADS_ID = "com.dorvavio.glory.of.tower.battle.removeads";
	public const string PRODUCT_1_ID = "com.dorvavio.glory.of.tower.battle.gold1";
	public const string PRODUCT_2_ID = "com.dorvavio.glory.of.tower.battle.gold2";
	public const string PRODUCT_3_ID = "com.dorvavio.glory.of.tower.battle.gold3";
	public const string PRODUCT_4_ID = "com.dorvavio.glory.of.tower.battle.gold4";
	private const string SKU = "sku";
	
	/// <summary>
	/// Assigned in Bind and read through instance.
	/// </summary>
	private static IAPManager m_instance;
	
	public static IAPManager instance
	{
		get { return m_instance; }
	}
	
	private bool _isInitialized = false;
	private OnePF.Inventory _inventory;
	
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void Bind()
	{
		IAPManager[] pInstences = FindObjectsOfType<IAPManager>();
		if (pInstences.Length > 0) m_instance = pInstences[0];
		else
		{
			GameObject instance = new GameObject("IAPManager");
			m_instance = instance.AddComponent<IAPManager>();
		}
		
		// An event dispatcher is added to the manager's own object only when none is found.
		OpenIABEventManager[] pManagers = FindObjectsOfType<OpenIABEventManager>();
		if (pManagers.Length == 0)
		{
			m_instance.gameObject.AddComponent<OpenIABEventManager>();
		}
		
		DontDestroyOnLoad(m_instance.gameObject);
	}
	
	/// <summary>
	/// The handlers are subscribed only while the manager is enabled.
	/// </summary>
	void OnEnable()
	{
		// Listen billing events
		OpenIABEventManager.billingSupportedEvent 		+= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent		+= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent	+= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent		+= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent		+= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent			+= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent 	+= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent	+= consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		// Remove all event handlers
		OpenIABEventManager.billingSupportedEvent 		-= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent		-= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent 	-= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent		-= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent		-= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent			-= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent 	-= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent	-= consumePurchaseFailedEvent;
	}

	void Start () 
	{
		// Each product id, and the sku constant, is mapped to the same id on the iOS store.
		OpenIAB.mapSku(NO_ADS_ID, OpenIAB_iOS.STORE, NO_ADS_ID);
		OpenIAB.mapSku(PRODUCT_1_ID, OpenIAB_iOS.STORE, PRODUCT_1_ID);
		OpenIAB.mapSku(PRODUCT_2_ID, OpenIAB_iOS.STORE, PRODUCT_2_ID);
		OpenIAB.mapSku(PRODUCT_3_ID, OpenIAB_iOS.STORE, PRODUCT_3_ID);
		OpenIAB.mapSku(PRODUCT_4_ID, OpenIAB_iOS.STORE, PRODUCT_4_ID);
		OpenIAB.mapSku(SKU, OpenIAB_iOS.STORE, SKU);
		
		InitIAP();
	}
	
	public void InitIAP()
	{
		var publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		var options = new Options();
		// Timeouts are in milliseconds: 20 seconds for the inventory check and 10 for store
		// discovery. The inventory is not checked at init, and only the Google store is listed.
		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys = new Dictionary<string, string> { {OpenIAB_Android.STORE_GOOGLE, publicKey } };
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		OpenIAB.init(options);
	}	
	
	/// <summary>
	/// Only the latest caller is kept, so results for an earlier pending purchase go to the newest
	/// requester.
	/// </summary>
	public void PurchaseProduct(string productIdentifier, IPurchaseItem pi)
	{
		Debug.Log("hackyhack: buy - click IAP " + productIdentifier);
		OpenIAB.purchaseProduct(productIdentifier, string.Empty);
		m_purchase = pi;
	}
	
	// billing supported, ie. IAB version 3
	void billingSupportedEvent() {
		_isInitialized = true;
		Debug.Log("siwedw: billingSupportedEvent");
	}

	// billing is not supported on that device (IAB is not available, or other reason)
	void billingNotSupportedEvent(string error) {
		Debug.Log("siwedw: billingNotSupportedEvent: "+error);
	}

	// called when query finished successufully
	void queryInventorySucceededEvent (Inventory inventory)
	{
		Debug.Log("siwedw: queryInventorySucceededEvent: " +inventory);
		if(inventory != null)
		{
			_inventory = inventory;
		}
		// Every purchase in the inventory is consumed, whatever its product.
		var consumablePurchases = from purchase in inventory.GetAllPurchases ()
			
			select purchase;
		
		foreach (var product in consumablePurchases) {
			OpenIAB.consumeProduct (product);
		}
	}

	// called when query fails
	void queryInventoryFailedEvent (string error)
	{
		Debug.Log("siwedw: queryInventoryFailedEvent: " + error);
	}

	// called when purchase succeeded
	void purchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log("siwedw: purchaseSucceededEvent: " + purchase);
		// The caller hears of the purchase first. Consuming it then raises
		// consumePurchaseSucceededEvent, which is where CanvasBuyMoreController adds its coins.
		if(m_purchase != null)
		{
			m_purchase.OnPurchaseSucceeded(purchase.Sku);
		}
		OpenIAB.consumeProduct(purchase);
	}

	// called when purchase fails/is cancelled etc
	void purchaseFailedEvent (int errorCode, string errorMessage)
	{
		Debug.Log("siwedw: purchaseFailedEvent: " + errorMessage);
	}

	void consumePurchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log("siwedw: consumePurchaseSucceededEvent: " + purchase);
		// Skipped when no PurchaseProduct call has set m_purchase, as for a consume started by an
		// inventory query.
		if(m_purchase != null)
		{
			m_purchase.OnConsumePurchaseSucceeded(purchase.Sku);
		}
	}

	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("siwedw: consumePurchaseFailedEvent: " + error);
	}

	/// <summary>
	/// Receives the purchase and consume results; set by PurchaseProduct and never cleared.
	/// </summary>
	private IPurchaseItem m_purchase;
}
