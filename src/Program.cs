using System.Collections.Generic;
using System.Threading;
using System;

namespace JPGCompress
{
    static class Program
    {
        static string LogFilePath = "";
        static string Path_src = "";
        static string Path_dest = "";
        static bool isSub = false;
        static List<string> ThreadError = null;
        static int PicCount = 0;
        static AutoResetEvent cmdEvent = new AutoResetEvent(false);

        [STAThread]
        static void Main(string[] args)
        {
            string culture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // These cultures all fall back to the zh-TW language code; es-ES is matched by prefix
            // below, and any other culture leaves LO.LanguageCode unchanged.
            if (culture == "eu-ES" || culture == "ca-ES" || culture == "gl-ES" || culture == "zh-TW")
                LO.LanguageCode = "zh-TW";

            if (culture.StartsWith("es-ES"))
                LO.LanguageCode = "es-ES";
            // Only args[0] is inspected here: no_update_software_number and deleteconfig are
            // matched case-insensitively, and any other first argument sends the whole array to
            // the batch path.
            if (args.Length != 0)
            {
                if (args[0].ToLower() == "no_update_software_number")
                {
                    // This switch still continues into the normal windowed start below.
                    VAR.noUpdate = true;
                }
                else
                {
                    if (args[0].ToLower() == "deleteconfig")
                    {
                        VAR.DeleteConfig();
                        ZZYMessageBox.Show(LO.ResStr("Config Deleted"), LO.ResStr("Dialog Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    // Batch mode returns before visual styles, the exception handlers and the
                    // mutex are set up, so it can run alongside an open window.
                    RunCmd(args);
                    return;
                }
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.ThreadException +=
                new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            bool createNew;
            // Holding this named mutex is what limits the tool to one window; when another
            // instance already owns it, createNew is false and this process exits without showing
            // a window.
            var m = new Mutex(true, "{0F574DD2-2F62-48b8-89ED-C4D087E5AC52}", out createNew);
            if (createNew == true)
            {
                System.Windows.Forms.Application.Run(new JpgMain());
            }
            // Keeps the mutex reachable until Run returns, so the garbage collector cannot release
            // it while the window is open and let a second instance start.
            GC.KeepAlive(m);
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        static void RunCmd(string[] args)
        {
        }

        static void ThreadSave(object objPath)
        {

        }

        static List<string> GetPics(string path,out List<string> listError)
        {
            listError = null;
            return null;
        }

        static string CheckArg(List<string> listArg)
        {
            return null;
        }
        static string GetMustArg(List<string> listArg)
        {
            return null;
        }

        static void WriteLogFile(string msg)
        {
        }

        static void WriteLogFile(List<string> listError)
        {
        }


        public static int GetThreadNum()
        {
            return 0;
        }

        public static ulong GetAvailableMem()
        {
            return 0;
        }

        static void ReturnError(string msg)
        {
        }
    }

}
