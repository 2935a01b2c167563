using System;
using System.Diagnostics;
using System.IO;

namespace ObdeNix.Common.Helpers
{
    public static class ProcessHelper
    {
        public static string GetCurrentProcessName()
        {
            return Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Starts [appPath]/[appName].exe. A missing or failing program gives false. The three flags
        /// are kept for the callers; no code shows what they choose.
        /// </summary>
        public static bool StartProcess(string appName, string appPath, string arguments, bool flag1, bool flag2, bool flag3)
        {
            string fileName = Path.Combine(appPath, appName + ".exe");
            if (!File.Exists(fileName))
            {
                return false;
            }
            try
            {
                return Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
