/*
 * Exercises the main window's views and layout: switching between live ALPR and playback, the
 * division grid and its custom layout, full screen, camera search in VMS mode, and window actions
 * that pause rendering. Windows come from Client.ShowBehindLicenceCheck, often with settings
 * changed and saved first. Private handlers and fields are reached by reflection through Ui.Call
 * and Ui.Field. AlprView is read from the ALPR singleton on each use, so it follows whichever
 * window was built last. Engine's static flags and the cells' frame counters show whether
 * rendering really paused.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.CustomControls.FormControls;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.ViewModels.ALPR;
using ObdeNix.ALPR.UserControls.ViewModels.Playback;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNixALPRCpp;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeNix.Tests
{
    public class ViewsAndLayoutTests
    {
        /// <summary>
        /// Each read asks the view model again. CreateBehindLicenceCheck clears the cached view, so
        /// a new window gets a new ALPR view here.
        /// </summary>
        static ViewUserControl AlprView => ALPRViewModel.Instance.GetViewUserControl();

        [Fact]
        public void AlprAndPlaybackItemsSwitchTheMainViewAndKeepBoth()
        {
            Ui.Run(() =>
            {
                // The recorded file only has to exist with this name, because the list is checked
                // by name alone.
                string records = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
                File.WriteAllText(Path.Combine(records, "cam1.mp4"), "video");
                // VMS is switched on so that the playback item is enabled.
                var form = Client.ShowBehindLicenceCheck(setting => { setting.RecordFolder = records; setting.IsVMS = true; });
                var alpr = Ui.Field<NavItemButton>(form, "_alprNavItemButton");
                var playback = Ui.Field<NavItemButton>(form, "_playbackNavItemButton");
                var mainContent = Ui.Field<Panel>(form, "mainContentPanel");
                Assert.Equal("Live", alpr.Content);
                Assert.True(playback.Enabled && alpr.Actived);
                // The playback view is built at start but kept in the hidden container until its
                // item is clicked.
                Assert.Equal(Ui.Field<Panel>(form, "hideContainerPanel"), PlaybackViewModel.Instance.GetViewUserControl().Parent);

                playback.PerformClick();
                Assert.Equal(VIEW_MODE_ENUM.Playback, Global.ViewMode);
                Assert.True(playback.Actived && !alpr.Actived && !AlprView.Visible);
                Assert.Same(PlaybackViewModel.Instance.GetViewUserControl(), form.MainContent);
                // Ctrl+Alt+F lists the files of the record folder in a new ListForm.
                Client.PressKey(form, Keys.Control | Keys.Alt | Keys.F);
                var files = Application.OpenForms.OfType<ListForm>().Last();
                Assert.EndsWith("cam1.mp4", files.ListView.Items.Cast<ListViewItem>().Single().Text);
                files.Close();

                alpr.PerformClick();
                Assert.Equal(VIEW_MODE_ENUM.ALPR, Global.ViewMode);
                // Switching back keeps both views in the main panel, with the ALPR view first.
                Assert.Equal(2, mainContent.Controls.Count);
                Assert.Same(AlprView, mainContent.Controls[0]);

                // In parking mode the ALPR item is relabelled and the playback item is taken out
                // of the window.
                form = Client.ShowBehindLicenceCheck(setting => setting.IsParking = true);
                Assert.Equal("Parking", Ui.Field<NavItemButton>(form, "_alprNavItemButton").Content);
                Assert.Null(Ui.Field<NavItemButton>(form, "_playbackNavItemButton").Parent);
                Client.ResetSettings();
            });
        }

        [Fact]
        public void DivisionButtonPicksAGridOrEditsTheCustomLayout()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                var division = Ui.Field<DivisionButton>(form, "_divisionButton");
                // Each pick opens the division box from the button and clicks the option whose
                // Division matches.
                Action<DIVISION_ENUM> pick = item =>
                {
                    division.PerformClick();
                    var box = Application.OpenForms.OfType<DivisionBoxForm>().Single(f => f.Visible);
                    Ui.All<DivisionButton>(box).Single(button => button.Division == item).PerformClick();
                };
                pick(DIVISION_ENUM.D3X3);
                // A 3x3 grid gives nine cells, and the button shows "3x3".
                Assert.Equal(9, AlprView.Cells.Count);
                Assert.Equal("3x3", division.Text);

                // Choosing Custom keeps the current 3x3 grid as the favourite layout.
                pick(DIVISION_ENUM.Custom);
                Assert.Equal("3x3", AlprView.FavoriteView.Layout.ToString());
                Assert.Equal(DIVISION_ENUM.Custom, division.Division);

                // In Custom mode the button opens an editor, and cancelling it leaves the nine
                // cells.
                Dialogs.Answer(division.PerformClick, Dialogs.Cancel);
                Assert.Equal(9, AlprView.Cells.Count);
                Dialogs.Answer(division.PerformClick, dialog =>
                {
                    // Lowering the first number from 3 to 2 gives GridSize (3, 2), so six cells.
                    // The text reads "2x3": the first box sets the Height and is shown before the
                    // Width.
                    Ui.All<NumericUpDown>(dialog).First().Value = 2;
                    dialog.DialogResult = DialogResult.OK;
                });
                Assert.Equal(new Size(3, 2), AlprView.GridSize);
                Assert.Equal(6, AlprView.Cells.Count);
                Assert.Equal("2x3", division.Text);
                // Reading the settings again proves that the edited layout was saved as the ALPR
                // favourite.
                Global.InitializeAll();
                Assert.Equal("2x3", AppSettingViewModel.Instance.Setting.FavoriteViews.Single(view => view.ViewMode == VIEW_MODE_ENUM.ALPR).Layout.ToString());

                // A new view starts from the saved favourite.
                form = Client.CreateBehindLicenceCheck();
                form.Show();
                // A newly built window starts from the saved favourite, giving six cells instead
                // of the default grid.
                Assert.Equal(6, AlprView.Cells.Count);
                Client.ResetSettings();
            });
        }

        [Fact]
        public void FullScreenHidesTheHeaderAndTheCellToolbars()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                var header = Ui.Field<Panel>(form, "headerContainerPanel");
                // Full screen hides the header and the toolbar of every cell. Escape brings both
                // back, and F11 enters full screen again.
                Ui.Field<Button>(form, "_fullScreenButton").PerformClick();
                Assert.False(header.Visible);
                Assert.All(AlprView.Cells, cell => Assert.False(cell.IsToolBarVisible));
                Client.PressKey(form, Keys.Escape);
                Assert.True(header.Visible);
                Assert.All(AlprView.Cells, cell => Assert.True(cell.IsToolBarVisible));
                Client.PressKey(form, Keys.F11);
                Assert.False(header.Visible);
            });
        }

        [Fact]
        public void SearchCameraIsShownInVmsModeAndSelectsTheCellByName()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                // Without VMS, the container two levels above the search button is hidden.
                Assert.False(Ui.Field<Button>(form, "_searchCameraButton").Parent.Parent.Visible);

                form = Client.ShowBehindLicenceCheck(setting => setting.IsVMS = true);
                var search = Ui.Field<Button>(form, "_searchCameraButton");
                Assert.True(search.Parent.Parent.Visible);
                // A 2x2 grid gives four cells, and "camera 3" must select only the third.
                ALPRViewModel.Instance.UpdateDivisionView(DIVISION_ENUM.D2X2);
                Dialogs.Answer(search.PerformClick, Dialogs.Enter("camera 3"));
                Assert.Equal(new[] { false, false, true, false }, AlprView.Cells.Select(cell => cell.IsSelected));
                // Skip(1) drops the search prompt, leaving the message for a name that matches no
                // camera.
                Assert.Equal(new[] { "No camera has that name" }, Dialogs.Answer(() => Client.PressKey(form, Keys.Control | Keys.F), Dialogs.Enter("gate"), Dialogs.Cancel).Skip(1));
                // Down from the third cell, on the bottom row of the 2x2 grid, must select the
                // first cell, wrapping to the top row.
                Client.PressKey(form, Keys.Down);
                Assert.True(AlprView.Cells[0].IsSelected);
            });
        }

        [Fact]
        public void WindowButtonsAndHeaderPauseRenderingAroundEachChange()
        {
            Ui.Run(() =>
            {
                var form = Client.ShowBehindLicenceCheck();
                var cell = AlprView.Cells[0];
                // Minimising pauses rendering, so refreshing a cell must not raise its frame
                // count.
                Ui.Call(form, "minimizeWindowButton_Click", form, EventArgs.Empty);
                Assert.True(Engine.IsRenderPaused);
                int frames = cell.RenderedFrames;
                cell.Refresh();
                Assert.Equal(frames, cell.RenderedFrames);

                // Without a window manager the window reports Normal, so the header maximises it.
                Ui.Call(form, "HeaderContainerPanel_MouseDoubleClick", form, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Same(ObdeNix.ALPR.UserControls.Styles.StyleManager.CurrentStyle.NormalWindowIcon, Ui.Field<Button>(form, "maximizeWindowButton").BackgroundImage);
                Assert.False(Engine.IsRenderPaused);
                cell.Refresh();
                Assert.Equal(frames + 1, cell.RenderedFrames);

                form.WindowState = FormWindowState.Normal;
                form.Location = new Point(100, 0);
                Cursor.Position = new Point(500, 10);
                // Dragging the header from (500, 10) to (520, 40) moves the window by (20, 30),
                // from (100, 0) to (120, 30).
                Ui.Call(form, "headerContent_MouseDown", form, null);
                Cursor.Position = new Point(520, 40);
                Ui.Call(form, "headerContent_MouseMove", form, null);
                Ui.Call(form, "headerContent_MouseUp", form, null);
                Assert.Equal(new Point(120, 30), form.Location);
            });
        }
    }
}
