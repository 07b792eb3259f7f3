/*
 * Fills one currency pack row in the store. SetInfo sets the name, warpstone icons and badge with
 * a placeholder price, and Update replaces that price once the purchase manager is initialized.
 * ActionBuy only starts a purchase after that price is shown.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreCurrencyItem : MonoBehaviour
{
	public UILabel oName;
	public ButtonPopup oBuy;
	public UILabel oPrice;
	public UISprite oBadge;
	public UILabel oBadgeText;
	public UISprite[] oWarpstone;
	
	private string _purchaseId;
	private bool _priceSet;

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
			
			// A zero localized price is shown as the localized free string rather than the store's
			// price text.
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
	
	public void SetInfo( string name, string id, int quantity, int shards, int Promo, string Badge)
	{
		_purchaseId = id;
		oName.text = string.Format( Localization.Get( name), Utils.FormatLargeInteger( quantity));
		oPrice.text = "???";
		// Icons beyond the array length are ignored: with 4 icons and 6 shards, all are hidden and
		// then the first 4 are shown.
		int maxShards = UnityEngine.Mathf.Min( oWarpstone.Length, shards);
		for (int i=0; i<oWarpstone.Length; i++)
		{
			oWarpstone[i].gameObject.SetActive( false);
		}
		for (int i=0; i<maxShards; i++)
		{
			oWarpstone[i].gameObject.SetActive( true);
		}
		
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
	
	public void ActionBuy()
	{
		DebugLog( "Buy" );
		if ((_purchaseId != null) && _priceSet)
		{
			UIController.GetInstance().LoadMTX();
			PurchaseManager.GetInstance().BuyProductID( _purchaseId );
		}
	}
	
	private void DebugLog( string message)
	{
	}
}
