// Stand-in for the I2 Localization asset (I2.Loc): the current language among the game's languages.
// The game's language source (a Google sheet) is not in the tree; its languages are those LanguageUtility lists.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static partial class LocalizationManager
    {
        static readonly List<string> languages = new List<string> { "English", "日本語", "繁體中文", "简体中文" };

        public static string CurrentLanguage { get; set; } = "English";

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion, bool Initialize) =>
            languages.Contains(Language);
    }

    public partial class LanguageSource : MonoBehaviour
    {
        // The Google sheet is out of reach here; the import only says so.
        public void Import_Google(bool ForceUpdate) => Debug.Log("I2 Localization: Import_Google is not available");
    }
}
