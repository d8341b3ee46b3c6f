/*
 * Tracks four per-number flags (active, trace enabled, collected, collected-animated) for every
 * entry in Config.NumbersList, plus an in-memory list of bought pack IDs. The constructor either
 * builds defaults or rebuilds the four dictionaries from JSON in the shape Serialize produces, so
 * feeding Serialize output back in restores the same flags.
 */
using System.Collections.Generic;
using System.IO;
using Com.Viperstudio.Utils;
using Velterel.Constants;

namespace Velterel.Model
{
public class Purchases
{
    /// <summary>
    /// These defaults work by position in Config.NumbersList: the first 4 numbers start active and
    /// trace enabled, and none start collected.
    /// </summary>
    private const int ActiveDefaultCount = 4;
    private const int TraceDefaultCount = 4;
    private const int CollectedDefaultCount = 0;

    private const string IsActiveByNumberKey = "isActiveByNumber";
    private const string IsTraceEnabledByNumberKey = "isTraceEnabledByNumber";
    private const string IsCollectedByNumberKey = "isCollectedByNumber";
    private const string IsCollectedAnimatedByNumberKey = "isCollectedAnimatedByNumber";

    private List<string> boughtPacksID = new List<string>();

    /// <summary>
    /// Null or empty data means there is no saved state, so defaults are built. Any other string
    /// must be JSON in the Serialize format.
    /// </summary>
    public Purchases(string data)
    {
        if (string.IsNullOrEmpty(data))
            InitDeafult();
        else
            ParseFrom(data);
    }

    #region Properties
    public Dictionary<string, bool> IsActiveByNumber { get; private set; }
    public Dictionary<string, bool> IsTraceEnabledByNumber { get; private set; }
    public Dictionary<string, bool> IsCollectedByNumber { get; private set; }
    public Dictionary<string, bool> IsCollectedAnimatedByNumber { get; private set; }
    #endregion

    #region Api
    /// <summary>
    /// Duplicates are kept; WasPackBought only checks whether an ID is present.
    /// </summary>
    public void AddPurchase(string purchaseID)
    {
        boughtPacksID.Add(purchaseID);
    }

    public bool WasPackBought(string purchaseID)
    {
        bool wasPurchased = boughtPacksID.IndexOf(purchaseID) != -1;
        return wasPurchased;
    }

    /// <summary>
    /// Nests the four dictionaries under fixed keys, and ParseFrom reads the same keys back.
    /// </summary>
    public string Serialize()
    {
        var dataToSerialize = new Dictionary<string, object>();
        dataToSerialize.Add(IsActiveByNumberKey, IsActiveByNumber);
        dataToSerialize.Add(IsTraceEnabledByNumberKey, IsTraceEnabledByNumber);
        dataToSerialize.Add(IsCollectedByNumberKey, IsCollectedByNumber);
        dataToSerialize.Add(IsCollectedAnimatedByNumberKey, IsCollectedAnimatedByNumber);

        return Json.Serialize(dataToSerialize);
    }
    #endregion

    #region Private
    /// <summary>
    /// Example: with ten numbers, indices 0 to 3 are active and trace enabled, indices 4 to 9 are
    /// not, and every collected and animated flag is false.
    /// </summary>
    private void InitDeafult()
    {
        CreateDictionaries();
        for (int i = 0; i < Config.NumbersList.Length; i++)
        {
            var number = Config.NumbersList[i];
            IsActiveByNumber.Add(number, i < ActiveDefaultCount);
            IsTraceEnabledByNumber.Add(number, i < TraceDefaultCount);
            IsCollectedByNumber.Add(number, i < CollectedDefaultCount);
            IsCollectedAnimatedByNumber.Add(number, false);
        }
    }

    /// <summary>
    /// Reads only the numbers in the current Config.NumbersList, so stored extras are ignored. A
    /// number missing from any stored dictionary throws KeyNotFoundException, and so does a missing
    /// top-level key.
    /// </summary>
    private void ParseFrom(string data)
    {
        TextReader tr = new StringReader(data);
        var dataDictionary = Json.Deserialize(tr) as Dictionary<string, object>;
        var activeByNumber = dataDictionary[IsActiveByNumberKey] as Dictionary<string, object>;
        var traceEnabledByNumber = dataDictionary[IsTraceEnabledByNumberKey] as Dictionary<string, object>;
        var collectedByNumber = dataDictionary[IsCollectedByNumberKey] as Dictionary<string, object>;
        var animatedByNumber = dataDictionary[IsCollectedAnimatedByNumberKey] as Dictionary<string, object>;

        CreateDictionaries();
        for (int i = 0; i < Config.NumbersList.Length; i++)
        {
            var number = Config.NumbersList[i];
            Parse(number, activeByNumber, IsActiveByNumber);
            Parse(number, traceEnabledByNumber, IsTraceEnabledByNumber);
            Parse(number, collectedByNumber, IsCollectedByNumber);
            Parse(number, animatedByNumber, IsCollectedAnimatedByNumber);
        }
    }

    private void CreateDictionaries()
    {
        IsActiveByNumber = new Dictionary<string, bool>();
        IsTraceEnabledByNumber = new Dictionary<string, bool>();
        IsCollectedByNumber = new Dictionary<string, bool>();
        IsCollectedAnimatedByNumber = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Each value goes through ToString and bool.Parse, which accepts "true" or "false" in any
    /// letter case; anything else throws FormatException.
    /// </summary>
    private void Parse(string number, Dictionary<string, object> from, Dictionary<string, bool> to)
    {
        var isSomething = bool.Parse(from[number].ToString());
        to.Add(number, isSomething);
    }

    private void EnableAll(Dictionary<string, bool> dictionary)
    {
        for (int i = 0; i < Config.NumbersList.Length; i++)
        {
            var number = Config.NumbersList[i];
            dictionary[number] = true;
        }
    }
    #endregion
}
}
