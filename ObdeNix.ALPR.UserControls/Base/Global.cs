/*
 * Static hub shared by the client's views and view models. It holds the main window reference, the
 * start-up flags and shortcuts into the app setting, and runs the licence and runtime checks,
 * engine pause control, logging, exit and settings import. The setting shortcuts and the language
 * read AppSettingViewModel.Instance, so they give the file's values only after InitializeAll has
 * loaded it. Log lines go to one file a day under a Logs folder beside the executable, with one
 * lock around every write.
 */
using Microsoft.Win32;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.Common.Helpers;
using ObdeNix.Common.Internationalization;
using ObdeNix.LicenseKey.Core;
using ObdeNixALPRCpp;
using ObdeNixLicenseKeyCpp;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Base
{
    public static class Global
    {
        #region variables
        /// <summary>
        /// IsValidLicenseKey dereferences it, so it has to be set before that call; ResumeSDLRender
        /// skips the repaint while it is null.
        /// </summary>
        public static IMainForm mainForm;
        /// <summary>
        /// The app type is appended after the trailing backslash to form the subkey under the
        /// current user's hive.
        /// </summary>
        const string licenseKeyRegeditPath = @"Software\ObdeNix\LicenseKey\";
        const string activationAppName = "ObdeNix.LicenseKey.Activation";
        const string supervisorAppName = "ObdeNix.ALPR.Supervisor";
        const string vcRuntimeRegeditPath = @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64";
        const string autoLoginArgument = "--auto-login";
        /// <summary>
        /// Serialises appends from several threads, such as the update check that runs in a pool
        /// task, so the day's file is not written by two threads at once.
        /// </summary>
        private static readonly object _logLock = new object();
        #endregion

        #region properties
        public static string AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
        /// <summary>
        /// Only ParseArguments sets it.
        /// </summary>
        public static bool IsAutoLogin { get; private set; }
        public static VIEW_MODE_ENUM ViewMode { get; set; }
        public static bool SaveBadImg { get; set; }
        public static int ChannelToolBarHeight { get; set; } = 20;
        /// <summary>
        /// These three read through Instance.Setting on every call instead of caching, so they
        /// follow whatever object the app setting holds at that moment.
        /// </summary>
        public static bool IsSupportLPR
        {
            get { return AppSettingViewModel.Instance.Setting.IsSupportLPR; }
        }
        public static bool IsParking
        {
            get { return AppSettingViewModel.Instance.Setting.IsParking; }
        }
        public static bool IsVMS
        {
            get { return AppSettingViewModel.Instance.Setting.IsVMS; }
        }
        /// <summary>
        /// The name follows the yyyyMMdd pattern of the local date, so each day gets its own file;
        /// the path is rebuilt on every read.
        /// </summary>
        private static string LogFilePath
        {
            get { return Path.Combine(AppPath, "Logs", DateTime.Now.ToString("yyyyMMdd") + ".log"); }
        }
        #endregion

        #region Initialize
        public static void ParseArguments(string[] args)
        {
            // Matches after trimming and lower-casing, so " --AUTO-LOGIN " counts; one matching
            // argument is enough, and a null array gives false.
            IsAutoLogin = args != null && args.Any(arg => arg.Trim().ToLower() == autoLoginArgument);
        }

        public static void InitializeLanguage()
        {
            StringResources.SetLanguage(AppSettingViewModel.Instance.Setting.Language, "ALPRLang");
        }

        public static void InitializeAll()
        {
            // InitializeLanguage reads the loaded Language, so it picks up the file's choice only
            // after this has run.
            AppSettingViewModel.Instance.Load();
            UserAndSecuritySettingViewModel.Instance.Load();
        }

        /// <summary>
        /// Reads what the Regedit program stored for the app type. Without a valid licence the
        /// activation program beside the client is started, and the answer is false.
        /// </summary>
        public static bool IsValidLicenseKey()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(licenseKeyRegeditPath + mainForm.AppType))
                {
                    // A missing subkey gives a null key, and a missing or non-string value gives
                    // null data; both skip decryption and end in the activation launch below.
                    string data = key?.GetValue("Data") as string;
                    string decrypted = data == null ? null : Crypt.Decrypt(data, new Const().GetDefaultLicensePrivateKey().ToUpper());
                    // The decoded licence counts only when its own app type equals this client's,
                    // so a licence for another type stored under this subkey is refused.
                    if (decrypted != null && new LicenseKeyCore().ConvertLicenseKeyInfoToRegeditLicenseKeyInfo(decrypted).LicenseKeyInfo.AppType == mainForm.AppType)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in reading, decrypting or parsing is logged and then handled as no
                // licence.
                WriteLog("License key: " + ex.Message);
            }
            // App type and language go as their numeric enum values, the title in mixed case;
            // title and process name are quoted because they may hold spaces.
            string arguments = string.Format("-type {0} -name \"{1}\" -lang {2} --process-name \"{3}\"",
                (int)mainForm.AppType, GetAppTitle(false), (int)StringResources.CurLang, ProcessHelper.GetCurrentProcessName());
            ProcessHelper.StartProcess(activationAppName, AppPath, arguments, true, true, true);
            return false;
        }

        public static bool HasInstallVSCPlusPlus()
        {
            // Only the presence of the key under the local machine hive is checked; no version
            // value is read.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(vcRuntimeRegeditPath))
            {
                return key != null;
            }
        }

        public static string GetAppTitle(bool isUpperCase)
        {
            string title = StringResources.Find("APP_TITLE");
            return isUpperCase ? title.ToUpper() : title;
        }

        public static void StartSupervisorApp(string title)
        {
            // The title is quoted so it arrives as one argument; a failed start is only logged and
            // the client goes on.
            if (!ProcessHelper.StartProcess(supervisorAppName, AppPath, "\"" + title + "\"", false, false, false))
            {
                WriteLog("Supervisor app not started");
            }
        }
        #endregion

        #region Engine
        public static void SetPauseCPlusPlusThread(bool isPause)
        {
            Engine.IsThreadPaused = isPause;
        }

        public static void PauseSDLRender()
        {
            Engine.IsRenderPaused = true;
        }

        public static void ResumeSDLRender()
        {
            Engine.IsRenderPaused = false;
            // Repaints the content area and its children once rendering resumes; the
            // null-conditionals make it a no-op before mainForm or its content exists.
            mainForm?.MainContent?.Invalidate(true);
        }
        #endregion

        #region Action
        /// <summary>
        /// True when no exit password is set, else when the user enters it.
        /// </summary>
        public static bool CheckPassWhenExit()
        {
            string exitPassword = UserAndSecuritySettingViewModel.Instance.Setting.SecuritySetting.ExitPassword;
            if (string.IsNullOrEmpty(exitPassword))
            {
                return true;
            }
            // No plain text fields and one password field, so a confirmed dialog returns one
            // entry, the typed password; Cancel returns null.
            string[] values = InputForm.Ask(StringResources.Find("EXIT_PASSWORD"), new string[0], StringResources.Find("PASSWORD"));
            // Exact, case-sensitive comparison; a cancelled dialog gives false.
            return values != null && values[0] == exitPassword;
        }

        public static void WriteLog(string message)
        {
            try
            {
                lock (_logLock)
                {
                    // Creates the Logs folder on first use and does nothing when it already
                    // exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // Logging never stops the client.
            }
        }

        public static void ExitApp(CloseReason closeReason)
        {
            // Logged before Engine.Stop, so the reason is on disk even if stopping fails.
            WriteLog("Exit: " + closeReason);
            Engine.Stop();
        }

        public static void ShowDebugForm()
        {
            // Shows only today's file, one line a row; with no file yet the list is empty.
            string[] lines = File.Exists(LogFilePath) ? File.ReadAllLines(LogFilePath) : new string[0];
            new ListForm(StringResources.Find("LOG"), new[] { StringResources.Find("LOG") }, lines.Select(line => new[] { line })).Show();
        }

        /// <summary>
        /// Loads the settings files from a folder the user picks.
        /// </summary>
        public static void ShowSyncConfigForm()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SyncConfig(dialog.SelectedPath);
                }
            }
        }

        public static void SyncConfig(string folder)
        {
            // Only these two setting files are taken; one missing from the folder leaves the local
            // copy as it is.
            foreach (string fileName in new[] { AppSettingViewModel.FileName, UserAndSecuritySettingViewModel.FileName })
            {
                string source = Path.Combine(folder, fileName);
                if (File.Exists(source))
                {
                    // Overwrites the copy beside the executable.
                    File.Copy(source, Path.Combine(AppPath, fileName), true);
                }
            }
            // Reloads both settings so the copied files take effect in memory.
            InitializeAll();
            WriteLog("Settings loaded from " + folder);
        }
        #endregion
    }
}
