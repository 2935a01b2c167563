/*
 * Drives a client window built past its licence check on the shared UI thread, through the Client
 * and Ui helpers. One test writes the visit CSV beside the binaries and reads it back through the
 * history list. The other checks the version reported by the updater and the prompt it shows,
 * which depend on the update address in the app settings. Settings are reset so that the address
 * does not carry into later tests.
 */
using ObdeNix.ALPR.Interface.AutoUpdater;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.ViewModels.VisitCustomer;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeNix.Tests
{
    public class HistoryAndUpdateTests
    {
        [Fact]
        public void HistoryItemListsTheVisitsOfTheCsvFile()
        {
            Ui.Run(() =>
            {
                string csv = Path.Combine(Client.Bin, VisitCustomerViewModel.FileName);
                // The file has spaces after the commas and a blank line. Exactly two rows must
                // appear, with trimmed fields, so blank lines are skipped.
                File.WriteAllText(csv, "51A-12345, 2026-12-13 08:00, Camera 1\n\n30F-99999,2026-12-13 09:00,Camera 2\n");
                var form = Client.ShowBehindLicenceCheck();
                var history = Ui.Field<Button>(form, "_visitHistoryNavItemButton");
                history.PerformClick();
                // Each click opens a new ListForm, so Last picks the one just shown.
                var rows = Application.OpenForms.OfType<ListForm>().Last().ListView.Items.Cast<ListViewItem>().ToList();
                Assert.Equal(2, rows.Count);
                Assert.Equal(new[] { "51A-12345", "2026-12-13 08:00", "Camera 1" }, rows[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text));

                // With the CSV gone, a second click still opens the list, only empty.
                File.Delete(csv);
                history.PerformClick();
                Assert.Empty(Application.OpenForms.OfType<ListForm>().Last().ListView.Items);
            });
        }

        [Fact]
        public void TheUpdaterTellsOfANewerVersionOnlyWhenAnAddressIsSet()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                Assert.Equal("1.0.0.0", form.CurrentVersion);
                string log = File.ReadAllText(Client.LogFile);
                // The client is expected to write this line to the newest log file while it
                // starts.
                Assert.Contains("Supervisor app not started", log);

                var updater = new AutoUpdaterApplication(form);
                // After the reset the update address is empty, so no version is reported.
                Assert.Null(updater.GetNewerVersion());
                string versionFile = Path.GetTempFileName();
                // A file URI lets the updater read a local temporary file as its version source.
                AppSettingViewModel.Instance.Setting.UpdateAddress = new Uri(versionFile).AbsoluteUri;
                File.WriteAllText(versionFile, "0.9.1\n");
                Assert.Null(updater.GetNewerVersion());
                File.WriteAllText(versionFile, "1.0.1");
                Assert.Equal("1.0.1", updater.GetNewerVersion());

                // DoEvents pumps messages so that the prompt raised by CheckUpdateVersion appears
                // while the answering timer runs.
                var seen = Dialogs.Answer(() => { form.CheckUpdateVersion(); Ui.DoEvents(); }, Dialogs.Cancel);
                Assert.Equal(new[] { "Version 1.0.1 is available (this is 1.0.0.0)" }, seen);
                Client.ResetSettings();
            });
        }
    }
}
