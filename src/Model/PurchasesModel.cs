/*
 * Keeps the bought product IDs in a static list shared across instances, persists them to
 * PlayerPrefs as one comma-separated string, and exposes static helpers that answer lock and price
 * questions from that list and from the store product array. Load must run before the static
 * checks can reflect saved purchases. The product array is set through the interface property and
 * read by the price helpers, which return fixed strings when it has not been set.
 */
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

using Velterel.Constants;

namespace Velterel.Model
{
public class PurchasesModel : IPurchasesModel
{
    private const string PurchasesKey = "PurchasesModel_BoughtPacksID";

    private static readonly string PACK_ID = "_pack";

    public static string ALL_ANIMALS_PACK = "all_animals_pack";
    public static string ALL_ANIMALS_PACK_DISCOUNT = "all_animals_pack_discount";

    /// <summary>
    /// Static, so every PurchasesModel instance and all the static helpers share this one list.
    /// </summary>
    private static List<string> boughtPacksID = new List<string>();

    public static string[] PurchasesIDs = { ALL_ANIMALS_PACK, ALL_ANIMALS_PACK_DISCOUNT };
    /// <summary>
    /// Stays null until assigned through AvailableProducts. PurchaseProductPrice and
    /// PremiumPackOffValue check for that.
    /// </summary>
    private static Purchase[] _availableProducts;

    Purchase[] IPurchasesModel.AvailableProducts
    {
        get
        {
            return _availableProducts;
        }
        set
        {
            _availableProducts = value;
        }
    }

    /// <summary>
    /// Ignores IDs already present, so the saved string holds each ID once.
    /// </summary>
    void IPurchasesModel.AddPurchase(string productID)
    {
        ProfilerUtils.Log("PurchasesModel. AddPurchase - " + productID);

        if (boughtPacksID.IndexOf(productID) == -1)
        {
            boughtPacksID.Add(productID);
        }
    }

    /// <summary>
    /// Replaces the list with the stored string split on commas; an absent or empty value gives an
    /// empty list.
    /// </summary>
    void IPurchasesModel.Load()
    {
        string data = PlayerPrefs.GetString(PurchasesKey, string.Empty);

        if (data.Length > 0)
        {
            string[] splitted = data.Split(',');
            boughtPacksID = new List<string>(splitted);
        }
        else
        {
            boughtPacksID = new List<string>();
        }

        ProfilerUtils.Log("PurchasesModel. Bought Packs - " + data);
    }

    /// <summary>
    /// Joins with commas, so an ID containing a comma comes back as two IDs after Load.
    /// </summary>
    void IPurchasesModel.Save()
    {
        string data = string.Join(",", boughtPacksID.ToArray());
        PlayerPrefs.SetString(PurchasesKey, data);
        PlayerPrefs.Save();
        ProfilerUtils.Log("PurchaseModel. Save - " + data);
    }

    void IPurchasesModel.AddCollectible(string number) { }

    /// <summary>
    /// Example: "Forest" becomes "forest_pack".
    /// </summary>
    public static string AreaIdToPurchaseId(string area)
    {
        return area.ToLower() + PACK_ID;
    }



    /// <summary>
    /// Returns true when either ALL_ANIMALS_PACK or ALL_ANIMALS_PACK_DISCOUNT is in the list; the
    /// result depends only on those two IDs.
    /// </summary>
    public static bool WasPackBought(string productID = null)
    {
        bool wasBought1 = boughtPacksID.IndexOf(ALL_ANIMALS_PACK) != -1;
        bool wasBought2 = boughtPacksID.IndexOf(ALL_ANIMALS_PACK_DISCOUNT) != -1;

        if (wasBought1 || wasBought2)
        {
            return true;
        }
        

        return false;
    }

    /// <summary>
    /// Config.FreeArea is never locked. Every other area unlocks once either all-animals pack is
    /// owned, through IsAreaByIdAvailable and WasPackBought.
    /// </summary>
    public static bool IsAreaLocked(string area)
    {
        if (Config.FreeArea == area)
        {
            return false;
        }

        return !IsAreaByIdAvailable(AreaIdToPurchaseId(area));
    }

    public static bool IsAreaByIdAvailable(string productID)
    {
        return WasPackBought(productID);
    }

    /// <summary>
    /// Returns "$3.99" before products are set; once they are set, an ID not among them returns
    /// "$-.--".
    /// </summary>
    public static string PurchaseProductPrice(string productID)
    {
        if (_availableProducts == null)
        {
            return "$3.99";
        }
        foreach (Purchase purchase in _availableProducts)
        {
            if (purchase.PurchaseID == productID)
            {
                return purchase.PurchasePrice;
            }
        }

        return "$-.--";
    }
    /// <summary>
    /// Needs a non-null, non-empty product array. When prices are equal, the earlier product wins
    /// because the comparison is strict.
    /// </summary>
    public static string GetMinPackPrice()
    {
        Purchase minPricePurchase = _availableProducts[0];
        foreach (Purchase purchase in _availableProducts)
        {
            if (purchase.PurchasePriceFloat < minPricePurchase.PurchasePriceFloat)
            {
                minPricePurchase = purchase;
            }
        }

        return minPricePurchase.PurchasePrice;
    }

    /// <summary>
    /// Uses 3.99 and 2.99 for any pack not found among the products. Example with those prices:
    /// 2.99 / 3.99 ≈ 0.7494, and 1 - 0.7494 = 0.2506, which times 100 is 25.06 and is truncated by
    /// the int cast to "25%". With no product array, it returns "25%" directly.
    /// </summary>
    public static string PremiumPackOffValue()
    {
        if (_availableProducts == null)
        {
            return "25%";
        }
        float notDiscountValue = 3.99f;
        float discountValue = 2.99f;
        foreach (Purchase purchase in _availableProducts)
        {
            if (purchase.PurchaseID == PurchasesModel.ALL_ANIMALS_PACK)
            {
                notDiscountValue = purchase.PurchasePriceFloat;
            }
            if (purchase.PurchaseID == ALL_ANIMALS_PACK_DISCOUNT)
            {
                discountValue = purchase.PurchasePriceFloat;
            }
        }

        return ((int)((1 - discountValue / notDiscountValue) * 100)).ToString() + "%";
    }

    public static bool IsNumberActived(string number)
    {
        bool result = false;
        return result;
    }

    public static bool IsTraceEnabled(string number)
    {
        bool result = false;
        return result;
    }

    public static bool IsCollected(string number)
    {
        bool result = false;
        return result;
    }

    public static bool IsCollectedAnimated(string number)
    {
        bool result = false;
        return result;
    }

    public static void MarkCollectedAsAnimated(string number)
    {
    }

    public static bool IsAllNumberActived()
    {
        return false;
    }

    public static bool IsAllTraceEnabled()
    {
        return false;
    }

    public static bool IsAllCollected()
    {
        return false;
    }

    public static List<string> GetActivedButNotCollected()
    {
        List<string> result = new List<string>();
        return result;
    }



    private static bool IsAllEnabled(Dictionary<string, bool> dictionary)
    {
        for (int i = 0; i < Config.NumbersList.Length; i++)
        {
            var number = Config.NumbersList[i];
            if (!dictionary[number])
            {
                return false;
            }
        }

        return true;
    }
}
}
