using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : BaseManager, IStoreListener
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Member Data
	
	private static PurchaseManager _instance;

	private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public static string kTombKings = "tombkings";
	public static string kOgreKingdoms = "ogrekingdoms";
	public static string kPestilens = "pestilens";
	
	public static string kWarpstoneXXS = "warpstonexxs";
	public static string kWarpstoneXS = "warpstonexs";
	public static string kWarpstoneS = "warpstones";
	public static string kWarpstoneM = "warpstonem";
	public static string kWarpstoneL = "warpstonel";
	public static string kWarpstoneXL = "warpstonexl";
	public static string kWarpstoneXXL = "warpstonexxl";
	
	public static ProductDefinition[] Products = new ProductDefinition[] {
		
		// DLC
		new ProductDefinition(
			false, 				// False, not consumable (can only be bought once)
			"STR_MTX_TOMB_KINGS", 	// Title
			kTombKings, 		// Identifier
			1,					// Quantity
			0,					// Promo Percent
			"STR_NEW",			// Special badge badge
			false,				// Dev only
			0,					// Shards
			"ArkhanTheBlack",	// Preview
			2,					// Num Warlords
			2, 					// Num environments
			7					// Num things
			),
		
		new ProductDefinition(
			false, 					// False, not consumable (can only be bought once)
			"STR_MTX_OGRE_KINGDOM", 	// Title
			kOgreKingdoms, 			// Identifier
			1,						// Quantity
			0,						// Promo Percent
			"STR_NEW",				// Special badge badge
			false,					// Dev only
			0, 						// Shards
			"GreasusGoldtooth",		// Preview
			1,						// Num Warlords
			1,						// Num environments
			7						// Num things
			),
		
		new ProductDefinition(
			false, 				// False, not consumable (can only be bought once) 
			"STR_MTX_CLAN_PESTILENS", 	// Title
			kPestilens,			// Identifier
			1,					// Quantity
			0,					// Promo Percent,
			"STR_NEW", 			// Special badge
			false, 			// Dev only
			0, 					// Shards
			"LordSkrolk",		// Preview
			1,					// Num Warlords
			1,					// Num environments
			4,					// Num Things
			true				// Free
			),
		
		
		// Currency
		new ProductDefinition(
			true, 				// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 	// Title
			kWarpstoneXXS,		// Identifier
			2000,				// Quantity
			0,					// Promo Percent,
			null, 					// Special badge
			false,				// Dev only
			0					// Shards
		),
		
		new ProductDefinition(
			true,							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneXS,					// Identifier
			4400,							// Quantity
			200,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			1								// Shards
		),
		
		new ProductDefinition(
			true, 							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneS,					// Identifier
			7200,							// Quantity
			600,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			2								// Shards
		),
		
		new ProductDefinition(
			true, 							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneM,					// Identifier
			10800,							// Quantity
			1400,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			3								// Shards
		),
		
		new ProductDefinition(
			true, 							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneL,					// Identifier
			15000,							// Quantity
			2500,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			4								// Shards
		),
		
		new ProductDefinition(
			true,							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneXL,					// Identifier
			23800,							// Quantity
			4900,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			5								// Shards
		),
		
		new ProductDefinition(
			true,							// True, consumable (can be bought many times) 
			"STR_MTX_N_WARPSTONE", 			// Title
			kWarpstoneXXL,					// Identifier
			38000,							// Quantity
			9000,							// Promo Percent,
			"STR_MTX_BADGE_N_FREE", 		// Special badge
			false,							// Dev only
			6								// Shards
		),
	};
	
	public class ProductDefinition
	{
		public bool Consumable;			// Whether this item can be bought more than once
		public string Key;				// Localization string
		public string Identifier;		// UnityPurchasing identifier
		public int Quantity;			// Amount of warp stones 
		public int Shards;				// Amount of shards
		public string Preview;			// Warlord name to use for preview
		public int Promo;				// Max amount off on promotion
		public string Badge;			// Badge indentifier, used for special circumstances e.g. best deal
		public bool DevOnly;			// Certain items will not be enabled unless we are in the appropriate development mode.
		
		public int NumWarlords;			// Amount of warlords the DLC will unlock
		public int NumEnvironments;
		public int NumThings;
		public bool Free;
		
		public ProductDefinition(
			bool consumable, 
			string key, 
			string identifier,
			int quantity, 
			int promo, 
			string badge,
			bool devOnly,
			int shards = 0,
			string preview = null,
			int numWarlords = 0,
			int numEnvironments = 0,
			int numThings = 0,
			bool free = false)
		{
			Consumable = consumable;
			Key = key;
			Identifier = identifier;
			Quantity = quantity;
			Promo = promo;
			Badge = badge;
			DevOnly = devOnly;
			
			Shards = shards;
			Preview = preview;
			
			NumWarlords = numWarlords;
			NumEnvironments = numEnvironments;
			NumThings = numThings;
			Free = free;
		}
	}

	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Constructor
	protected PurchaseManager()
	{
	}

	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// GetInstance
	public static PurchaseManager GetInstance()
	{
		return _instance;
	}

	// ---------------------------------------------------------------------------
	// Awake
	//
	// Called when the game instance is initialized 
	// "Initialized" does not mean it is enabled or has started execution
	//

	protected void Awake()
	{
		DebugLog("Awaken PurchaseManager");

		// Check if another instance exists if so kill myself and git the hell out of here to let the other game instance rock
		// It should be on one already but this protects against reload weirdness
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		// Set this instance
		_instance = this;
	}

	// ---------------------------------------------------------------------------	
	// ---------------------------------------------------------------------------
	// Initialization 
	// ---------------------------------------------------------------------------

	// ---------------------------------------------------------------------------
	// BeginInitialization

	public override void BeginInitialization()
	{
		base.BeginInitialization();
		DebugLog("PurchaseManager::BeginInitialization");
	}
	
	// ---------------------------------------------------------------------------
	// CompleteInitialization
	//
	// Finish the initialization of the system
	// Will only be called after all systems return ready to complete from BeginInitialization
	
	public override void CompleteInitialization()
	{
		DebugLog("PurchaseManager::CompleteInitialization");
		base.CompleteInitialization();
	}
	
	// ---------------------------------------------------------------------------
	// Start
	// 
	// Called by Unity after creation
	
    void Start()
    {
    	DebugLog("PurchaseManager::Start");
    	BeginInitialization();
    	
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        } 
        else
        {
        	Debug.LogError("This should never happen!");
        }
    }
	
	// ---------------------------------------------------------------------------
	// InitializePurchasing
	
	public void InitializePurchasing()
	{
		DebugLog("PurchaseManager::InitializePurchasing");
		
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
        	Debug.LogError("This should never happen!!");
            return; // ... we are done here.
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        for(int i=0; i<Products.Length; ++i)
        {
        	if(Products[i].Consumable)
        	{
	        	builder.AddProduct(Products[i].Identifier, ProductType.Consumable);
        	}
        }
        for(int i=0; i<Products.Length; ++i)
        {
        	if(!Products[i].Consumable)
        	{
	        	builder.AddProduct(Products[i].Identifier, ProductType.NonConsumable);
    	    }
        }

        DebugLog("UnityPurchasing::Initialize");
        UnityPurchasing.Initialize(this, builder);
    }
    
	// ---------------------------------------------------------------------------
	// IsInitialized
	
    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
     
	// ---------------------------------------------------------------------------
	// BuyProductID


	public void BuyProductID(string productId)
	{
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                DebugLog(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                DebugLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            DebugLog("BuyProductID FAIL. Not initialized.");
        }
	}
	

	// ---------------------------------------------------------------------------
	// PUBLIC RestorePurchases
	
	public void RestorePurchases()
    {
       // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            DebugLog("RestorePurchases FAIL. Not initialized.");
            UIController.GetInstance().UnloadMTX();
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            DebugLog("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                DebugLog("RestorePurchases continuing: " + result + 
                    ". If no further messages, no purchases available to restore.");
                UIController.GetInstance().UnloadMTX();
            });
        }
        // Otherwise ...
        else
        {
            // ... We are not running on an Apple device. No work is necessary to restore purchases.
            DebugLog("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            UIController.GetInstance().UnloadMTX();
        }
    }
    
	// ---------------------------------------------------------------------------
	// OnInitialized    
	
	// NOTE: This indicates the store has been created and initialized
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {   
    	DebugLog("OnInitialized: PASS");
    	
    	// Set the controller and extension
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        
        // Run through current products on the device and see if any of them are non-consumable
        // allow the player to have access to them again
        // (e.g. The store got reset, player reinstalled game, or logged out and back in)
        for(int i=0; i<m_StoreController.products.all.Length; ++i)
        {
        	var product = m_StoreController.products.all[i];
        	
        	// If this is a genuine product and not non-consumable
        	// Add it to the game state if it is missing from there
        	if(product.hasReceipt)
        	{
        		for(int p=0; p<Products.Length; ++p)
        		{
        			if(product.definition.id == Products[p].Identifier)
        			{
        				if(!Products[p].Consumable)
        				{
        					if(!GameState.GetInstance().HasDLC(product.definition.id))
        					{
        						GameState.GetInstance().AddDLC(product.definition.id);
        					}
        				}
        			}
        		}
        	}
        }
        
        // Ready to continue
        ReadyToComplete();
    }

	// ---------------------------------------------------------------------------
	// OnInitializeFailed   
	
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        DebugLog("OnInitializeFailed InitializationFailureReason:" + error);
        
        ReadyToComplete();
    }

	// ---------------------------------------------------------------------------
	// ProcessPurchase 
	
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {        
        // A product has been purchased by this user.
        ProcessPurchaseForGame(args.purchasedProduct.definition.id);

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

	// ---------------------------------------------------------------------------
	// ProcessPurchaseForGame
	
	public void ProcessPurchaseForGame(string identifier)
	{
		bool found = false;
		for(int i=0; i<Products.Length && !found; ++i)
		{
			if(String.Equals(identifier, Products[i].Identifier))
			{
				found = true;
				if(Products[i].Consumable)
				{
					// Add it to the game state currency
					GameState.GetInstance().AddCurrency(Products[i].Quantity);
				}
				else
				{
					// Add it to the game state downloadable content
					GameState.GetInstance().AddDLC(Products[i].Identifier);
				}
			}
		}
		
        if(found)
        {
        	// Log the purchase
	        DebugLog(String.Format("ProcessPurchase: PASS. Product: '{0}'", identifier));
	        UIController.GetInstance().UnloadMTX();
	        UIController.GetInstance().LoadPopup("STR_RESTORE_PURCHASES_TITLE", "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, GenPop.Type.GREEN, null, true);
        }
        else
        {
        	DebugLog(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", identifier));
        	UIController.GetInstance().UnloadMTX();
        	UIController.GetInstance().LoadPopup("STR_ERROR", "STR_PURCHASE_ERROR", "STR_OK", null, GenPop.Type.RED, null, false);
        }
	}

	// ---------------------------------------------------------------------------
	// OnPurchaseFailed
	
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Signal to the player that the purchase failed
        DebugLog(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        UIController.GetInstance().UnloadMTX();
        
        string content = Localization.Get("STR_PURCHASE_ERROR", true);
        content += "\n" + failureReason;
        
        UIController.GetInstance().LoadPopup("STR_ERROR", content, "STR_OK", null, GenPop.Type.RED, null, false);
    }
    
    // ---------------------------------------------------------------------------
    // GetProductById
    
    public ProductMetadata GetProductById(string id)
    {
    	for(int i=0; i<m_StoreController.products.all.Length; ++i)
    	{
    		if(m_StoreController.products.all[i].definition.id == id)
    		{
    			return m_StoreController.products.all[i].metadata;
    		}
    	}
        
        return null;
    }
	
	// ---------------------------------------------------------------------------
	// Logging
	// ---------------------------------------------------------------------------
	void DebugLog(string message) { Debug.Log(message); }
}
