/*
 * Covers the forced login at start, the settings form saving both setting files, the guarded close
 * path and two hidden key shortcuts. Each test changes the singleton view models after
 * ResetSettings and saves them before the window is built, because the window reads them while it
 * starts. Dialogs.Answer answers the dialogs in the order they appear and cancels any beyond the
 * answers given, and the returned texts show which dialogs came up.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Models.Setting;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNixALPRCpp;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeNix.Tests
{
    public class LoginSettingsAndClosingTests
    {
        /// <summary>
        /// This is the same singleton in every test, which is why each test calls ResetSettings
        /// before and after it changes the object.
        /// </summary>
        static UserAndSecuritySetting Security => UserAndSecuritySettingViewModel.Instance.Setting;
        static bool Shown(Form form, string control) => Ui.Field<Control>(form, control).Visible;

        [Fact]
        public void ForcedLoginAsksUntilAUserMatchesAndFollowsHisPermissions()
        {
            Ui.Run(() =>
            {
                Client.ResetSettings();
                // These changes are saved before the window is created, so the client reads
                // force-login and the new user at start.
                Security.SecuritySetting.ForceLoginWhenStartup = true;
                Security.Users.Add(new UserModel { Name = "guard", Password = "1", Permissions = { USER_PERMISSION_ENUM.History_ApplicationMenu } });
                UserAndSecuritySettingViewModel.Instance.Save();

                var autoLogin = Client.CreateBehindLicenceCheck("--auto-login");
                // With "--auto-login" no dialog may appear, even though force-login is on.
                Assert.Empty(Dialogs.Answer(autoLogin.Show));

                var form = Client.CreateBehindLicenceCheck();
                // The answers are a wrong password, a cancel on the error message, then the right
                // password. The expected titles show that the prompt comes back after a failed
                // attempt.
                var seen = Dialogs.Answer(form.Show, Dialogs.Enter("guard", "2"), Dialogs.Cancel, Dialogs.Enter("guard", "1"));
                Assert.Equal(new[] { "Log in", "Wrong user name or password", "Log in" }, seen);
                Assert.Equal("User: guard", Ui.Field<Control>(form, "_loginNameButton").Text);
                Assert.True(Shown(form, "_visitHistoryNavItemButton"));
                // The guard has only the history permission, so the settings item is hidden.
                Assert.False(Shown(form, "_settingNavItemButton"));
                Assert.Equal(VIEW_MODE_ENUM.ALPR, Global.ViewMode);

                // Clicking the name logs in again: the settings form closes, the ALPR view is reopened.
                SettingViewModel.Instance.Open();
                Ui.Field<Control>(form, "_playbackNavItemButton").Visible = true;
                // Per this test, the default admin account accepts "admin" / "admin" and replaces
                // the logged-in user.
                Dialogs.Answer(Ui.Field<Button>(form, "_loginNameButton").PerformClick, Dialogs.Enter("admin", "admin"));
                Assert.Equal("User: admin", Ui.Field<Control>(form, "_loginNameButton").Text);
                Assert.True(Shown(form, "_settingNavItemButton"));
                Assert.DoesNotContain(Application.OpenForms.OfType<SettingForm>(), settingForm => settingForm.Visible);
                Assert.True(form.MainContent.Visible);

                // Cancelling the login closes the client.
                Dialogs.Answer(Ui.Field<Button>(form, "_loginNameButton").PerformClick, Dialogs.Cancel);
                // Cancelling this prompt disposes the main window instead of keeping the previous
                // user.
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void SettingItemOpensTheSettingsWhichSaveBothFilesReadBackAtTheNextStart()
        {
            Ui.Run(() =>
            {
                Client.ResetSettings();
                var app = AppSettingViewModel.Instance.Setting;
                // These are the defaults when no setting file exists: LPR on, parking and VMS off,
                // and an empty update address.
                Assert.Equal((true, false, false, ""), (app.IsSupportLPR, app.IsParking, app.IsVMS, app.UpdateAddress));
                // Single also checks that the defaults hold exactly one user.
                var admin = Assert.Single(Security.Users);
                Assert.True(admin.HasPermission(USER_PERMISSION_ENUM.Settings_ApplicationMenu) && admin.HasPermission(USER_PERMISSION_ENUM.History_ApplicationMenu));
                Assert.False(Security.SecuritySetting.IsForceLoginWhenStartup());

                var form = Client.ShowBehindLicenceCheck();
                Ui.Field<Button>(form, "_settingNavItemButton").PerformClick();
                // Earlier settings forms may still be open but hidden, so the visible one is
                // picked.
                var settingForm = Application.OpenForms.OfType<SettingForm>().Single(f => f.Visible);
                AppSettingViewModel.Instance.Setting.IsVMS = true;
                Security.SecuritySetting.ExitPassword = "9";
                // The save shows exactly one confirmation, which is cancelled to close it.
                Assert.Equal(new[] { "The settings are saved" }, Dialogs.Answer(settingForm.SaveButton.PerformClick, Dialogs.Cancel));
                settingForm.Close();

                // InitializeAll reads the files again, so these values can only survive if the
                // save wrote both the app file and the security file.
                Global.InitializeAll();
                Assert.True(Global.IsVMS);
                Assert.Equal("9", Security.SecuritySetting.ExitPassword);
                Client.ResetSettings();
            });
        }

        [Fact]
        public void CloseAsksTheExitPasswordLetsTheViewRefuseThenSavesLogsAndStopsTheEngine()
        {
            Ui.Run(() =>
            {
                Client.ResetSettings();
                Security.SecuritySetting.ExitPassword = "9";
                // The exit password is saved before the window is built, so the close button asks
                // for it.
                UserAndSecuritySettingViewModel.Instance.Save();
                var form = Client.CreateBehindLicenceCheck();
                form.Show();
                var close = Ui.Field<Button>(form, "closeWindowButton");
                // A wrong password, or a cancel, gives only the password prompt: no confirmation
                // follows and the window stays.
                Assert.Equal(new[] { "Exit password" }, Dialogs.Answer(close.PerformClick, Dialogs.Enter("8")));
                Assert.Equal(new[] { "Exit password" }, Dialogs.Answer(close.PerformClick, Dialogs.Cancel));
                // With the right password the close confirmation appears, which makes two dialogs.
                // Cancelling it keeps the window open.
                Assert.Equal(2, Dialogs.Answer(close.PerformClick, Dialogs.Enter("9"), Dialogs.Cancel).Count);
                Assert.True(form.Visible);
                // Refused closes must not write the app setting file or stop the engine.
                Assert.False(File.Exists(AppSettingViewModel.Instance.FilePath));
                Assert.False(Engine.IsStopped);

                var seen = Dialogs.Answer(close.PerformClick, Dialogs.Enter("9"), Dialogs.Yes);
                Assert.Equal(new[] { "Exit password", "Do you want to close the application?" }, seen);
                Assert.True(form.IsDisposed);
                Assert.True(File.Exists(AppSettingViewModel.Instance.FilePath));
                // The engine stop is checked only after messages have been pumped, because it does
                // not complete within the click.
                Ui.DoEvents(500);
                Assert.True(Engine.IsStopped);
                string log = File.ReadAllText(Client.LogFile);
                // A confirmed close writes both the closing message and the UserClosing exit
                // reason to the log.
                Assert.Contains("Người dùng đóng app", log);
                Assert.Contains("Exit: UserClosing", log);
                Client.ResetSettings();
            });
        }

        [Fact]
        public void CtrlAltYShowsTodaysLogAndCtrlAltNLoadsTheSettingsOfAFolder()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                // A unique marker makes the last log line known and different from earlier runs.
                Global.WriteLog("marker " + Guid.NewGuid());
                Client.PressKey(form, Keys.Control | Keys.Alt | Keys.Y);
                var logForm = Application.OpenForms.OfType<ListForm>().Last();
                // The last list item must end with the last line of the log file, so the list
                // shows the file from the start through the newest line.
                Assert.EndsWith(File.ReadAllLines(Client.LogFile).Last(),
                    logForm.ListView.Items.Cast<ListViewItem>().Last().Text);
                logForm.Close();

                // Ctrl+Alt+N shows a single dialog, which is cancelled. The folder load is then
                // driven directly through SyncConfig.
                Assert.Single(Dialogs.Answer(() => Client.PressKey(form, Keys.Control | Keys.Alt | Keys.N), Dialogs.Cancel));
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
                // The file holds only IsParking, which is enough for SyncConfig to switch parking
                // on.
                File.WriteAllText(Path.Combine(folder, AppSettingViewModel.FileName), "<AppSetting><IsParking>true</IsParking></AppSetting>");
                Global.SyncConfig(folder);
                Assert.True(Global.IsParking);
                Client.ResetSettings();
            });
        }
    }
}
