/*
 * Holds the imported game strings and looks them up by ID through a static map. Initialize copies
 * List into both static fields, so every lookup needs it to have run first.
 */
using UnityEngine;

public class GameStrings : XMLImportSingleton<GameStrings>
{

    public GameString[] List;
    private static EL_IDMap<string, GameString> sGameStringMap;
    private static GameString[] sGameStrings = null;
    
    public static string GetString(string iID)
    {
        return GetGameString(iID);
    }

    public static string GetString(string iID, params object[] iParams)
    {
        return string.Format(GetString(iID), iParams);
    }

    public static GameString[] GetGameStrings()
    {
        return sGameStrings;
    }

    public static GameString GetGameString(string iID)
    {
        // An unknown ID yields null instead of throwing.
        return (sGameStringMap.ContainsKey(iID)? sGameStringMap[iID] : null);
    }

    protected override void Initialize()
    {
        sGameStrings = List;
        sGameStringMap = new EL_IDMap<string, GameString>(List);
    }
}
