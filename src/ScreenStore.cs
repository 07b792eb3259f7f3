/*
 * Fills the store's scroll table with one item for each product in PurchaseManager.Products that
 * is neither dev-only nor already owned as DLC. Non-consumable products get the army prefab filled
 * through StoreItem, and consumables get the currency prefab filled through StoreCurrencyItem. The
 * scroll starter and ender widgets are moved under the table around the items, and the scroll view
 * is reset before and after filling.
 */
using UnityEngine;

public class ScreenStore : ScreenBase
{
    public UIScrollView oScrollView;
    public UITable oTable;
    public UIWidget oScrollStarter;
    public UIWidget oScrollEnder;
    public GameObject oArmyPrefab;
    public GameObject oCurrencyPrefab;

    private GameObject[] _armies;
    private GameObject[] _currencies;
    
    protected override void Start()
    {
        base.Start();
        Populate();
    }
    
    private void Populate()
    {
        int numArmies = 0;
        Vector3 pos = Vector3.zero;
        oScrollView.ResetPosition();
        
        // Both arrays are sized to the full product count, so there is room even if every product
        // is shown.
        _armies = new GameObject[PurchaseManager.Products.Length];
        _currencies = new GameObject[PurchaseManager.Products.Length];
        // The starter is moved under the table before any item is added, and the ender only after
        // the loop.
        oScrollStarter.transform.parent = oTable.transform;
        
        for (int i = 0; i < PurchaseManager.Products.Length; i++)
        {
            PurchaseManager.ProductDefinition def = PurchaseManager.Products[i];
            bool valid = !def.DevOnly;
            
            //hide those we own
            if (GameState.GetInstance().HasDLC(def.Identifier))
            {
                valid = false;
            }
            
            if (valid)
            {
                if (!def.Consumable)
                {
                    _armies[numArmies] = NGUITools.AddChild(oTable.gameObject, oArmyPrefab);
                    StoreItem item = _armies[numArmies].GetComponent<StoreItem>();      
                    item.SetInfo(def.Key, def.Identifier, def.Preview, def.Promo, def.Badge, def.NumWarlords, def.NumEnvironments, def.NumThings, def.Free);
                }
                else
                {
                    _currencies[numArmies] = NGUITools.AddChild(oTable.gameObject, oCurrencyPrefab);
                    StoreCurrencyItem item = _currencies[numArmies].GetComponent<StoreCurrencyItem>(); 
                    item.SetInfo(def.Key, def.Identifier, def.Quantity, def.Shards, def.Promo, def.Badge);
                }
            }
        }
        oScrollEnder.transform.parent = oTable.transform;
        oScrollView.ResetPosition();
    }
}
