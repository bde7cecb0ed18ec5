/*
 * Holds one shared player state. SaveToPlayerPrefs copies the cheater flag, Violet and bagSpace
 * into PlayerPrefs, and writes them out only when p_save is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state.
/// </summary>
public class SeniaPlayerData
{
    public static readonly SeniaPlayerData instance = new SeniaPlayerData();

    public bool IsCheater;
    public int Violet;
    public int bagSpace = 50;
    public List<int> ListBagItem = new List<int>();
    /// <summary>
    /// Unix time at which each realm expires.
    /// </summary>
    public List<long> ListRealmRemainTime = new List<long>();

    public static long GetUnixTimeNow
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public bool IsNeedAddBagSpace()
    {
        // An equal count already counts as full: for example, 50 items with a bagSpace of 50 gives
        // true.
        return ListBagItem.Count >= bagSpace;
    }

    public static void SaveToPlayerPrefs(bool p_save)
    {
        PlayerPrefs.SetInt("IsCheater", instance.IsCheater ? 1 : 0);
        PlayerPrefs.SetInt("Violet", instance.Violet);
        PlayerPrefs.SetInt("bagSpace", instance.bagSpace);
        if (p_save)
        {
            PlayerPrefs.Save();
        }
    }
}
