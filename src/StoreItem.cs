/*
 * Fills one store pack row with a name, a count-based description, a resolution-specific preview
 * texture and an optional promo badge. The price starts as a placeholder, and Update fills it in
 * from the purchase manager once it is initialized. Free items skip that wait because SetInfo
 * marks their price as set at once. ActionBuy requires a set price, then hands free items straight
 * to the game's purchase processing and paid items to the store purchase call.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreItem : MonoBehaviour
{
	public UILabel oName;
	public UILabel oDescription;
	public ButtonPopup oBuy;
	public UILabel oPrice;
	public UISprite oBadge;
	public UILabel oBadgeText;
	public UITexture oPreview;
	
	private string _purchaseId;
	private bool _priceSet;
	private bool _free;

	private void Start()
	{
	}

	private void Update()
	{
		// set price when we can
		if ((_priceSet == false) && (_purchaseId != null) && (PurchaseManager.GetInstance().IsInitialized()))
		{
			ProductMetadata meta = PurchaseManager.GetInstance().GetProductById( _purchaseId );
			DebugLog( meta.isoCurrencyCode );
			DebugLog( meta.localizedTitle );
			DebugLog( meta.localizedDescription );
			DebugLog( meta.localizedPriceString );
			
			if (meta.localizedPrice > 0)
			{
				oPrice.text = meta.localizedPriceString;
			}
			else
			{
				oPrice.text = Localization.Get( "STR_FREE");
			}
			
			_priceSet = true;
		}
	}
	
	public void SetInfo( string Key, string Identifier, string Preview, int Promo, string Badge, int NumWarlords, int NumEnvironments, int NumThings, bool Free)
	{
		_purchaseId = Identifier;

		// Setting _priceSet here also stops Update from overwriting the free label with store
		// data.
		if (Free)
		{
			oPrice.text = Localization.Get( "STR_FREE");
			_priceSet = true;
			_free = true;
		}
		else
		{
			oPrice.text = "???";
			_free = false;
		}

		oName.text = Localization.Get( Key);
		oDescription.text = FormatDescription( Identifier, NumWarlords, NumEnvironments, NumThings);
		// Preview textures are looked up under the folder for the current device resolution.
		oPreview.mainTexture = Resources.Load<Texture>( "UI/Textures/" + Device.Resolution + "/" + Preview);
		
		if (Badge != null)
		{
			oBadge.gameObject.SetActive( true);
			oBadgeText.text = string.Format( Localization.Get( Badge), Promo.ToString());
		}
		else
		{
			oBadge.gameObject.SetActive( false);
		}
	}
	
	private string FormatDescription( string Identifier, int NumWarlords, int NumEnvironments, int NumThings)
	{
		// grab the various description elements that go in here, skipping 0 elements
		string s = string.Empty;
		string id = string.Empty;
		// Each nonzero count adds one localized line, using a key that Utils picks for the
		// language and quantity; for 2 warlords and 0 environments, only the warlord line is
		// added.
		if (NumWarlords > 0)
		{
			id = Utils.FormatThingForQuantity( Localization.language, "STR_MTX_NUM_WARLORD", NumWarlords);
			s += string.Format( Localization.Get ( id), NumWarlords) + "\n";
		}
		
		if (NumEnvironments > 0)
		{
			id = Utils.FormatThingForQuantity( Localization.language, "STR_MTX_NUM_ENVIRONMENTS", NumEnvironments);
			s += string.Format( Localization.Get ( id), NumEnvironments) + "\n";
		}
		
		if (NumThings > 0)
		{
			id = Utils.FormatThingForQuantity( Localization.language, "STR_MTX_NUM_THINGS", NumThings);
			s += string.Format( Localization.Get ( id), NumThings) + "\n";
		}
		
		// remove newline at end
		s = s.TrimEnd( new char[] {'\n'});
		return s;
	}
	
	public void ActionBuy()
	{
		if ((_purchaseId != null) && _priceSet)
		{
			UIController.GetInstance().LoadMTX();
			
			if (_free)
			{
				// bypass all the promo code handling that we do for the real calls
				PurchaseManager.GetInstance().ProcessPurchaseForGame( _purchaseId );
			}
			else
			{
				PurchaseManager.GetInstance().BuyProductID( _purchaseId );
			}
		}
	}
	
	private void DebugLog( string message)
	{
	}
}
