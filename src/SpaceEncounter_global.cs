using UnityEngine;

/// <summary>
/// Space encounter global.
/// Global variable usefull for SE
/// </summary>
public static class SpaceEncounter_global{
    public static DeviceType device;
    public static Language language;

    /// <summary>
    /// Returns the enum's numeric value as text, e.g. Mobile gives "1".
    /// </summary>
    public static string getDeviceToString(){
        return ((byte)device).ToString();
    }

    /// <summary>
    /// Numeric text of the language: Inglese "0", Italiano "1".
    /// </summary>
    public static string getLanguageToString(){
        return ((byte)language).ToString();
    }
}
