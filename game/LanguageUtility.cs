/*
 * Sets the I2 Localization language either by position in LanguageList or by name, changing
 * CurrentLanguage only when LocalizationManager reports that language as available.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class LanguageUtility : MonoBehaviour
{
    public static List<string> LanguageList =new List<string>()
    {
        "English"
        ,"日本語"
        ,"繁體中文"
        ,"简体中文"
    };

    public static void SetLanguage( int index )
    {
        // index must be 0 to 3 for the four listed names, or the list indexer throws.
        if ( LocalizationManager.HasLanguage( LanguageList[index], true, true ) )
        {
            LocalizationManager.CurrentLanguage = LanguageList[index];
        }
    }
    public static void SetLanguage(string l)
    {
        if(LocalizationManager.HasLanguage(l, true, true))
        {
            LocalizationManager.CurrentLanguage = l;
        }
    }
}
