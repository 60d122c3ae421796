/*
 * Locates the quality config file beside the executable, and reads or deletes it.
 */
using System;
using System.IO;

namespace JPGCompress
{
    static class VAR
    {
        public static bool noUpdate;
        public static string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JPGCompress.cfg");

        public static int Quality
        {
            // Rereads the file on each access; text that is not an integer makes int.Parse throw.
            get { return File.Exists(ConfigPath) ? int.Parse(File.ReadAllText(ConfigPath)) : 75; }
        }

        public static void DeleteConfig()
        {
            File.Delete(ConfigPath);
        }
    }
}
