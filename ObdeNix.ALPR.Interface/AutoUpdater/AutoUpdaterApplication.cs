using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.Common.Internationalization;
using System;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ObdeNix.ALPR.Interface.AutoUpdater
{
    /// <summary>
    /// Reads the newest version from the update address of the app setting (a plain text file,
    /// file:// or http://) and tells the user when it is newer than the running one.
    /// </summary>
    public class AutoUpdaterApplication
    {
        const int checkIntervalMilliseconds = 60 * 60 * 1000;
        private readonly IMainForm _mainForm;
        private Timer _timer;

        public AutoUpdaterApplication(IMainForm mainForm)
        {
            _mainForm = mainForm;
        }

        public string CurrentVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// The newest version when it is newer than CurrentVersion; null when it is not, or when no
        /// update address is set.
        /// </summary>
        public string GetNewerVersion()
        {
            string address = AppSettingViewModel.Instance.Setting.UpdateAddress;
            if (string.IsNullOrWhiteSpace(address))
            {
                return null;
            }
            using (var client = new WebClient())
            {
                string newestVersion = client.DownloadString(address).Trim();
                return new Version(newestVersion) > new Version(CurrentVersion) ? newestVersion : null;
            }
        }

        public void CheckForUpdateProc()
        {
            try
            {
                string newerVersion = GetNewerVersion();
                if (newerVersion != null)
                {
                    _mainForm.BeginMainFormInvoke(() => MessageBox.Show(_mainForm.FormControl,
                        string.Format(StringResources.Find("NEW_VERSION"), newerVersion, CurrentVersion), StringResources.Find("INFOMATION")));
                }
            }
            catch (Exception ex)
            {
                Global.WriteLog("Update check: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks now, then on a timer.
        /// </summary>
        public void StartAutoCheckForUpdate()
        {
            Task.Run(() => CheckForUpdateProc());
            _timer = new Timer { Interval = checkIntervalMilliseconds };
            _timer.Tick += (sender, e) => Task.Run(() => CheckForUpdateProc());
            _timer.Start();
        }
    }
}
