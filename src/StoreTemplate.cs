/*
 * Holds a fixed product table, built in code, with each entry keyed by name and carrying a
 * purchase id, a price string and a coin amount. Dic fills the shared dictionary on its first
 * call, and both lookups call it first, so callers need no setup step. Lis returns every entry
 * whose key begins with the given keys joined by colons. Tem returns the entry whose key equals
 * that joined string exactly, or null.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class StoreTemplate
{
    public string key;
    public string Icon;
    public string IapId;
    public string productPrice;
    public int GetCoin;

    /// <summary>
    /// Shared by every caller and filled once, by Dic.
    /// </summary>
    protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate>();
    protected static bool msIsInit = false;

    public static List<StoreTemplate> Lis(params object[] keys)
    {
        // Ensures the table exists before it is scanned.
        Dic();
        // Each key gets a trailing colon, so Lis("NoAds") builds "NoAds:"; with no keys the prefix
        // is empty and every entry is returned.
        string newKey = string.Empty;
        foreach (object keyCell in keys)
            newKey += keyCell.ToString() + ":";

        List<StoreTemplate> results = new List<StoreTemplate>();
        foreach (var v in msData)
        {
            // Adding ":" to the stored key makes matches stop at whole segments: the prefix
            // "Lucky:" does not match "Lucky Bundle:".
            if ((v.Key + ":").StartsWith(newKey))
                results.Add(v.Value);
        }
        return results;
    }
    public static Dictionary<string, StoreTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;

            StoreTemplate cell = new StoreTemplate();
            cell.key = "NoAds";
            cell.Icon = string.Empty;
            cell.IapId = "st20190929rdnoads";
            cell.productPrice = "$2.99";
            cell.GetCoin = 0;
            msData.Add(cell.key, cell);

            cell = new StoreTemplate();
            cell.key = "1100 Diamonds";
            cell.Icon = string.Empty;
            cell.IapId = "st20191016rddiamond1100";
            cell.productPrice = "$0.99";
            cell.GetCoin = 1100;
            msData.Add(cell.key, cell);

            cell = new StoreTemplate();
            cell.key = "6000 Diamonds";
            cell.Icon = string.Empty;
            cell.IapId = "st20191016rddiamond6000";
            cell.productPrice = "$4.99";
            cell.GetCoin = 6000;
            msData.Add(cell.key, cell);

            cell = new StoreTemplate();
            cell.key = "14000 Diamonds";
            cell.Icon = string.Empty;
            cell.IapId = "st20191016rddiamond14000";
            cell.productPrice = "$9.99";
            cell.GetCoin = 14000;
            msData.Add(cell.key, cell);

            cell = new StoreTemplate();
            cell.key = "32000 Diamonds";
            cell.Icon = string.Empty;
            cell.IapId = "st20191016rddiamond32000";
            cell.productPrice = "$19.99";
            cell.GetCoin = 32000;
            msData.Add(cell.key, cell);

            cell = new StoreTemplate();
            cell.key = "Lucky Bundle";
            cell.Icon = string.Empty;
            cell.IapId = "st20191016rdbundle";
            cell.productPrice = "$4.99";
            cell.GetCoin = 6000;
            msData.Add(cell.key, cell);
        }
        return msData;
    }
    public static StoreTemplate Tem(params object[] keys)
    {
        Dic();
        // Requires at least one key; an empty call throws on keys[0]. Unlike Lis, no trailing
        // colon is added, so Tem("1100 Diamonds") looks up "1100 Diamonds".
        StringBuilder newKey = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                newKey.Append(":").Append(keys[i].ToString());
            }

        }
        StoreTemplate result;
        if (msData.TryGetValue(newKey.ToString(), out result))
        {
            return result;
        }
        // An unknown key gives null, so callers must check the result.
        return null;
    }
}
