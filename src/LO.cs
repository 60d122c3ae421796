/*
 * Resolves UI strings by key from an in-memory table, choosing the column that matches
 * LanguageCode.
 */
using System.Linq;

namespace JPGCompress
{
    static class LO
    {
        /// <summary>
        /// Read on every ResStr call, so it must be set before a JpgMain is constructed.
        /// </summary>
        public static string LanguageCode = "en";

        /// <summary>
        /// Columns are key, then English, zh-TW and es-ES text.
        /// </summary>
        static string[][] Texts =
        {
            new[] { "Dialog Title", "JPG Compress", "JPG 壓縮", "Compresor JPG" },
            new[] { "Config Deleted", "The settings were deleted.", "設定已刪除。", "Se eliminó la configuración." },
            new[] { "Source", "Source", "來源", "Origen" },
            new[] { "Destination", "Destination", "目的地", "Destino" },
            new[] { "Quality", "Quality", "品質", "Calidad" },
            new[] { "Subfolders", "Subfolders", "子資料夾", "Subcarpetas" },
            new[] { "Compress", "Compress", "壓縮", "Comprimir" },
        };

        public static string ResStr(string key)
        {
            // IndexOf gives -1 for "en" or any unlisted code, so the index is 1 (English); "es-ES"
            // gives 1+2=3. An unknown key makes First throw.
            return Texts.First(row => row[0] == key)[System.Array.IndexOf(new[] { "zh-TW", "es-ES" }, LanguageCode) + 2];
        }
    }
}
