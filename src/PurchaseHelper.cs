/*
 * Builds the list of in-app products from purchase settings and wraps a Purchaser for buying,
 * restoring and ownership checks. The constructor registers one non-consumable product per
 * purchase type with a configured id, plus one per collectible item numbered from 1 to the game's
 * maximum. Lookups between purchase types and store ids read the settings on each call, and
 * products are found in the registered list by exact id. Completed purchases raise
 * OnPurchaseCompleteEvent with the product id, which listeners use to grant content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityIapCore;

public class PurchaseHelper
{
    public delegate void OnPurchaseComplete(string purchaseID);

    private Purchaser _purchaser;

    private List<IapProduct> _products;

    public PurchaseHelper()
    {
        _products = new List<IapProduct>();



        // Types whose id comes back empty, such as Default, are left out; BuyItem is skipped here
        // because items are registered separately below.
        foreach (PurchaseIDType type in Enum.GetValues(typeof(PurchaseIDType)))
        {
            string id = GetIDFromPurchaseIDType(type);

            if (!string.IsNullOrEmpty(id))
            {
                if (type != PurchaseIDType.BuyItem)
                {
                    IapProduct product = new IapProduct
                    {
                        productID = id,
                        productType = UnityEngine.Purchasing.ProductType.NonConsumable
                    };
                    _products.Add(product);
                }
            }
        }
        // Item ids are the settings ItemID followed by the index, so a maximum of 3 registers
        // ItemID1, ItemID2 and ItemID3.
        for (int i = 1; i <= EscapeEngine.GameManager.Instance.MaxItemsCount; i++)
        {
            string ID = GetItemIDByIndexFromPurchaseID(i);

            IapProduct product = new IapProduct
            {
                productID = ID,
                productType = UnityEngine.Purchasing.ProductType.NonConsumable
            };
            _products.Add(product);
        }


        _purchaser = new Purchaser(_products.ToArray());
    }

    public event OnPurchaseComplete OnPurchaseCompleteEvent;

    public void MakePurchase(PurchaseIDType purchaseID, Action successAction, Action failAction, Action cancelAction = null)
    {
        // An owned product is not bought again; it counts as a success at once.
        if (IsProductPurchased(purchaseID))
        {
            successAction?.Invoke();
            return;
        }

        // For BuyItem the id ends with the missing-item count, so it matches a registered product
        // only when that count is between 1 and the maximum; otherwise no product is found and
        // null is passed on.
        IapProduct prod = getIapProductFromProductId(GetIDFromPurchaseIDType(purchaseID));

        // On success the completion event fires before the caller's success action, so granted
        // content is in place when the caller continues.
        _purchaser.BuyProduct(prod, () =>
        {
            OnPurchaseCompleteEvent?.Invoke(prod.productID);
            successAction?.Invoke();
        }, failAction, cancelAction);
    }

    public void RestorePurchases()
    {
        // The event's current delegate is passed by value, so handlers added after this call are
        // not invoked for this restore.
        _purchaser.RestorePurchases(OnRestoreEvent);
    }

    public event Action<bool> OnRestoreEvent;

    public string GetItemIDByIndexFromPurchaseID(int itemIndex)
    {
        return (SettingsSystem.ApplicationSettings.Get(typeof(EscapeEngine.PurchaseSettigs)) as EscapeEngine.PurchaseSettigs).ItemID + itemIndex;
    }

    public PurchaseIDType GetPurchaseIDTypeFromID(string purchaseID)
    {
        EscapeEngine.PurchaseSettigs purchaseSettings = SettingsSystem.ApplicationSettings.Get(typeof(EscapeEngine.PurchaseSettigs)) as EscapeEngine.PurchaseSettigs;

        // Product ids are matched case-insensitively in this order, and the first match wins.
        if (string.Compare(purchaseID, purchaseSettings.BonusPack1ID, true) == 0)
            return PurchaseIDType.Pack1;

        if (string.Compare(purchaseID, purchaseSettings.BonusPack2ID, true) == 0)
            return PurchaseIDType.Pack2;

        if (string.Compare(purchaseID, purchaseSettings.BonusPack3ID, true) == 0)
            return PurchaseIDType.Pack3;

        if (string.Compare(purchaseID, purchaseSettings.BonusPack4ID, true) == 0)
            return PurchaseIDType.Pack4;

        if (string.Compare(purchaseID, purchaseSettings.AllInPackageID, true) == 0)
            return PurchaseIDType.AllPacks;

        if (string.Compare(purchaseID, purchaseSettings.RemoveAdsID, true) == 0)
            return PurchaseIDType.RemoveAds;

        // Items are matched last by a case-sensitive substring test, since their ids carry a
        // numeric suffix.
        if (purchaseID.Contains(purchaseSettings.ItemID))
            return PurchaseIDType.BuyItem;

        return PurchaseIDType.Default;
    }

    public string GetIDFromPurchaseIDType(PurchaseIDType type)
    {
        EscapeEngine.PurchaseSettigs purchaseSettings = SettingsSystem.ApplicationSettings.Get(typeof(EscapeEngine.PurchaseSettigs)) as EscapeEngine.PurchaseSettigs;

        switch (type)
        {
            case PurchaseIDType.Pack1:
                return purchaseSettings.BonusPack1ID;
            case PurchaseIDType.Pack2:
                return purchaseSettings.BonusPack2ID;
            case PurchaseIDType.Pack3:
                return purchaseSettings.BonusPack3ID;
            case PurchaseIDType.Pack4:
                return purchaseSettings.BonusPack4ID;
            case PurchaseIDType.AllPacks:
                return purchaseSettings.AllInPackageID;
            case PurchaseIDType.RemoveAds:
                return purchaseSettings.RemoveAdsID;
            case PurchaseIDType.BuyItem:
                // The id depends on the current missing-item count, so the same type can map to
                // different products over time.
                return purchaseSettings.ItemID + EscapeEngine.GameManager.Instance.MissingItemsCount;
            default:
                return "";
        }
    }

    /// <summary>
    /// Linear search with exact, case-sensitive comparison; returns null when no registered product
    /// matches.
    /// </summary>
    private IapProduct getIapProductFromProductId(string productId)
    {
        foreach (IapProduct product in _products)
        {
            if (product.productID == productId)
                return product;
        }
        return null;
    }

    public bool IsProductPurchased(PurchaseIDType purchaseID)
    {
        // The type is turned into its id and then into a registered product before asking the
        // Purchaser about ownership.
        return IsItemPurchased(getIapProductFromProductId(GetIDFromPurchaseIDType(purchaseID)));
    }

    public bool IsItemPurchased(int itemId)
    {
        return IsItemPurchased(getIapProductFromProductId(GetItemIDByIndexFromPurchaseID(itemId)));
    }

    private bool IsItemPurchased(IapProduct product)
    {
        return _purchaser.IsProductPurchased(product);
    }

}
