/*
 * Stores player progress as static properties over PlayerPrefs, and each getter or setter reads or
 * writes one key directly, so values persist between sessions with no copy kept in memory. Scalars
 * use PlayerPrefs' int, float and string types. Byte and long arrays become colon-separated
 * decimal strings through the helper pairs. Each read builds a fresh array, so changes to a
 * returned array are kept only after it is assigned back.
 */
using System;
using UnityEngine;

public class PlayerData
{
    #region Is first time

    public static int IsFirstTime
    {
        get { return PlayerPrefs.GetInt("IsFirstTime", 0); }
        set { PlayerPrefs.SetInt("IsFirstTime", value); }
    }

    #endregion

    #region Coin

    /// <summary>
    /// The getter throws if the stored string is not a valid long.
    /// </summary>
    public static long Coin
    {
        // PlayerPrefs has no long accessor, so the value is kept as a string.
        get { return long.Parse(PlayerPrefs.GetString("Coin", "0")); }
        set { PlayerPrefs.SetString("Coin", value.ToString()); }
    }

    #endregion

    #region Dolls

    public static byte[] Dolls
    {
        get { return StringToArray(PlayerPrefs.GetString("Dolls")); }
        set { PlayerPrefs.SetString("Dolls", ArrayToString(value)); }
    }

    #endregion

    #region Vehicles

    public static byte[] Vehicles
    {
        get { return StringToArray(PlayerPrefs.GetString("Vehicles")); }
        set { PlayerPrefs.SetString("Vehicles", ArrayToString(value)); }
    }

    #endregion

    #region Props

    public static byte[] Props
    {
        get { return StringToArray(PlayerPrefs.GetString("Props")); }
        set { PlayerPrefs.SetString("Props", ArrayToString(value)); }
    }

    #endregion

    #region LevelBest

    public static long[] LevelBest
    {
        // Uses the long helpers, unlike the byte-array keys, so each level value keeps its full
        // 64-bit range.
        get { return StringToLongArray(PlayerPrefs.GetString("LevelBest")); }
        set { PlayerPrefs.SetString("LevelBest", LongArrayToString(value)); }
    }

    #endregion

    #region CurrentLevelGoal

    public static int CurrentLevelGoal
    {
        get { return PlayerPrefs.GetInt("CurrentLevelGoal", 0); }
        set { PlayerPrefs.SetInt("CurrentLevelGoal", value); }
    }

    #endregion

    #region CurrentLevelProgress

    public static byte CurrentLevelProgress
    {
        // Defaults to 1 when unset, and the cast keeps only the low byte of the stored int.
        get { return (byte)PlayerPrefs.GetInt("CurrentLevelProgress", 1); }
        set { PlayerPrefs.SetInt("CurrentLevelProgress", value); }
    }

    #endregion

    #region CurrentLevelIsOnce

    public static byte CurrentLevelIsOnce
    {
        get { return (byte)PlayerPrefs.GetInt("CurrentLevelIsOnce", 0); }
        set { PlayerPrefs.SetInt("CurrentLevelIsOnce", value); }
    }

    #endregion

    #region CurrentLevelPlayedAmount

    public static float CurrentLevelPlayedAmount
    {
        get { return PlayerPrefs.GetFloat("CurrentLevelPlayedAmount", 0f); }
        set { PlayerPrefs.SetFloat("CurrentLevelPlayedAmount", value); }
    }

    #endregion

    #region TemporaryPlayedAmount

    public static float TemporaryPlayedAmount
    {
        // Kept under its own key, separate from CurrentLevelPlayedAmount; nothing here moves one
        // value into the other.
        get { return PlayerPrefs.GetFloat("TemporaryPlayedAmount", 0f); }
        set { PlayerPrefs.SetFloat("TemporaryPlayedAmount", value); }
    }

    #endregion

    #region doubleIAPFirstTime

    public static string doubleIAPFirstTime
    {
        // The default holds ten colon-separated fields of 1, and callers parse the string
        // themselves.
        get { return PlayerPrefs.GetString("firstTimeIAP", "1:1:1:1:1:1:1:1:1:1"); }
        set { PlayerPrefs.SetString("firstTimeIAP", value); }
    }
    #endregion

    #region Helpers

    private static string ArrayToString(byte[] array)
    {
        // Writes each byte in decimal. For example, {3, 0, 12} becomes "3:0:12".
        string[] stringArray = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            stringArray[i] = array[i].ToString();
        }
        return string.Join(":", stringArray);
    }

    private static byte[] StringToArray(string input)
    {
        string[] split = input.Split(':');
        byte[] array = new byte[split.Length];
        for (int i = 0; i < split.Length; i++)
        {
            // Parses through int and casts unchecked, so an out-of-range entry wraps: "300"
            // becomes 44. An empty or non-numeric entry throws.
            array[i] = (byte)int.Parse(split[i]);
        }
        return array;
    }

    private static string LongArrayToString(long[] array)
    {
        string[] stringArray = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            stringArray[i] = array[i].ToString();
        }
        return string.Join(":", stringArray);
    }

    private static long[] StringToLongArray(string input)
    {
        string[] split = input.Split(':');
        long[] array = new long[split.Length];
        for (int i = 0; i < split.Length; i++)
        {
            // Parses each field back to a long in order, and any non-numeric field throws a
            // FormatException.
            array[i] = long.Parse(split[i]);
        }
        return array;
    }

    #endregion

    #region Daily Bonus

    public static string CurrentDailyBonus
    {
        get { return PlayerPrefs.GetString("DailyBonus", "6:11:2017:0"); }
        set { PlayerPrefs.SetString("DailyBonus", value); }
    }

    #endregion

    #region Discount

    public static float LastTimeFreeSpin
    {
        get { return PlayerPrefs.GetFloat("LastTimeFreeSpin", 0f); }
        set { PlayerPrefs.SetFloat("LastTimeFreeSpin", value); }
    }

    public static DateTime DiscountDay
    {
        get
        {
            // Stored as day:month:year without zero padding, so 5 March of year Y is saved as
            // "5:3:Y". The time of day is dropped.
            string[] set = PlayerPrefs.GetString("DiscountDay", "18:12:1995").Split(':');
            int d = int.Parse(set[0]);
            int m = int.Parse(set[1]);
            int y = int.Parse(set[2]);
            // Fields are read in day, month, year order and passed to DateTime as year, month,
            // day. An invalid date throws.
            return new DateTime(y, m, d);
        }
        set
        {
            PlayerPrefs.SetString("DiscountDay", value.Day + ":" + value.Month + ":" + value.Year);
        }
    }

    public static string DiscountMap
    {
        // The discount keys share a two-field colon-separated default, and callers interpret the
        // fields.
        get { return PlayerPrefs.GetString("DiscountMap", "-1:0"); }
        set { PlayerPrefs.SetString("DiscountMap", value); }
    }

    public static string DiscountCharacter
    {
        get { return PlayerPrefs.GetString("DiscountCharacter", "-1:0"); }
        set { PlayerPrefs.SetString("DiscountCharacter", value); }
    }

    public static string DiscountVehicle
    {
        get { return PlayerPrefs.GetString("DiscountVehicle", "-1:0"); }
        set { PlayerPrefs.SetString("DiscountVehicle", value); }
    }

    #endregion
}
