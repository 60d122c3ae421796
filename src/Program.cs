/*
 * Runs in one of two modes: with no arguments (or the no-update flag) it opens the JpgMain window,
 * and with other arguments it runs a console batch that re-saves JPEG files as JPEG at
 * VAR.Quality. In the batch path, CheckArg fills the static path fields, GetPics lists the files,
 * and RunCmd starts one ThreadSave thread per picture. RunCmd limits how many threads run at once
 * using PicCount and cmdEvent, then logs the errors and a summary. The static fields are shared by
 * all threads, so CheckArg must set them before any worker starts.
 */
using System.Collections.Generic;
using System.Threading;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ZZYMessageBox = System.Windows.Forms.MessageBox;

namespace JPGCompress
{
    static class Program
    {
        /// <summary>
        /// An empty value makes WriteLogFile print to the console instead of appending to a file.
        /// </summary>
        static string LogFilePath = "";
        static string Path_src = "";
        static string Path_dest = "";
        static bool isSub = false;
        static List<string> ThreadError = null;
        /// <summary>
        /// Counts running workers: RunCmd increments it before starting each thread and ThreadSave
        /// decrements it when done.
        /// </summary>
        static int PicCount = 0;
        /// <summary>
        /// Set by each finishing worker to wake RunCmd so it can re-check PicCount.
        /// </summary>
        static AutoResetEvent cmdEvent = new AutoResetEvent(false);

        [STAThread]
        static void Main(string[] args)
        {
            string culture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // zh-TW gets zh-TW; es-ES (by prefix), eu-ES, ca-ES and gl-ES get es-ES
            // below, and any other culture leaves LO.LanguageCode unchanged.
            if (culture == "zh-TW")
                LO.LanguageCode = "zh-TW";

            if (culture.StartsWith("es-ES") || culture == "eu-ES" || culture == "ca-ES" || culture == "gl-ES")
                LO.LanguageCode = "es-ES";
            // "no_update_software_number" sets a flag and still falls through to the window;
            // "deleteconfig" deletes the config and exits; any other first argument runs the batch
            // instead.
            if (args.Length != 0)
            {
                if (args[0].ToLower() == "no_update_software_number")
                {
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
            // Only the process that creates the named mutex runs the window; a later launch skips
            // Run and exits.
            var m = new Mutex(true, "{0F574DD2-2F62-48b8-89ED-C4D087E5AC52}", out createNew);
            if (createNew == true)
            {
                System.Windows.Forms.Application.Run(new JpgMain());
            }
            // Keeps the mutex object reachable until Run returns.
            GC.KeepAlive(m);
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ZZYMessageBox.Show(e.Exception.ToString());
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ZZYMessageBox.Show(e.ExceptionObject.ToString());
        }

        internal static void RunCmd(string[] args)
        {
            var msg = CheckArg(args.ToList());
            if (msg != null)
            {
                ReturnError(msg);
                return;
            }
            var listPic = GetPics(Path_src, out var listError);
            ThreadError = new List<string>();
            int threadNum = GetThreadNum();
            foreach (var path in listPic)
            {
                // This is a loop, not a single wait, because one Set on the auto-reset event can
                // stand for several finished workers.
                while (PicCount >= threadNum)
                    cmdEvent.WaitOne();
                Interlocked.Increment(ref PicCount);
                new Thread(ThreadSave).Start(path);
            }
            while (PicCount > 0)
                cmdEvent.WaitOne();
            WriteLogFile(listError);
            WriteLogFile(ThreadError);
            // For example, 10 listed files with 2 thread errors logs "8 of 10 pictures
            // compressed"; listing errors from GetPics are not counted here.
            WriteLogFile(listPic.Count - ThreadError.Count + " of " + listPic.Count + " pictures compressed");
        }

        static void ThreadSave(object objPath)
        {
            var path = (string)objPath;
            try
            {
                // A single-file source goes straight into Path_dest by file name. A folder source
                // keeps the path relative to it, so C:\in\a\b.jpg from C:\in becomes
                // Path_dest\a\b.jpg.
                var dest = Path.Combine(Path_dest, path == Path_src ? Path.GetFileName(path) : path.Substring(Path_src.Length).TrimStart('/', '\\'));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                using (var img = System.Drawing.Image.FromFile(path))
                    img.Save(dest, ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg"), new EncoderParameters { Param = { [0] = new EncoderParameter(Encoder.Quality, VAR.Quality) } });
            }
            catch (Exception ex)
            {
                // Several workers can fail at once, so adds to the shared list are serialized.
                lock (ThreadError)
                    ThreadError.Add(path + ": " + ex.Message);
            }
            finally
            {
                // Runs even when the save fails; without it, PicCount would never reach zero and
                // RunCmd would wait forever.
                Interlocked.Decrement(ref PicCount);
                cmdEvent.Set();
            }
        }

        static List<string> GetPics(string path,out List<string> listError)
        {
            listError = new List<string>();
            try
            {
                // "*.jp*g" matches both .jpg and .jpeg, and -sub makes the search recursive; a
                // failed listing yields an empty list plus one error.
                return (File.Exists(path) ? new[] { path } : Directory.GetFiles(path, "*.jp*g", isSub ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)).ToList();
            }
            catch (Exception ex)
            {
                listError.Add(ex.Message);
                return new List<string>();
            }
        }

        static string CheckArg(List<string> listArg)
        {
            // "-sub" may appear anywhere and is removed first; the remaining arguments are read in
            // order as source, destination and log path.
            isSub = listArg.Remove("-sub");
            Path_src = GetMustArg(listArg);
            Path_dest = GetMustArg(listArg);
            LogFilePath = GetMustArg(listArg);
            if (!File.Exists(Path_src) && !Directory.Exists(Path_src))
                return "Source not found: " + Path_src;
            if (Path_dest == "")
                return "No destination";
            return null;
        }
        static string GetMustArg(List<string> listArg)
        {
            // A missing argument becomes "", which CheckArg rejects for the destination and treats
            // as console logging for the log path.
            var arg = listArg.FirstOrDefault() ?? "";
            listArg.Remove(arg);
            return arg;
        }

        static void WriteLogFile(string msg)
        {
            if (LogFilePath == "")
                Console.WriteLine(msg);
            else
                File.AppendAllLines(LogFilePath, new[] { msg });
        }

        static void WriteLogFile(List<string> listError)
        {
            foreach (var msg in listError)
                WriteLogFile(msg);
        }


        public static int GetThreadNum()
        {
            // Allows one thread per 200 MB of free memory, capped at the core count and never
            // below 1. For example, 8 cores with 1 GB free gives 1073741824/200/1024/1024 = 5
            // threads.
            return Math.Max(1, Math.Min(Environment.ProcessorCount, (int)(GetAvailableMem() / 200 / 1024 / 1024)));
        }

        public static ulong GetAvailableMem()
        {
            return new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory;
        }

        static void ReturnError(string msg)
        {
            WriteLogFile(msg);
            // A nonzero exit code tells the calling process that the arguments were rejected.
            Environment.ExitCode = 1;
        }
    }

}
