/*
 * Hosts the application's borderless main window: a custom header with the title, login name and
 * window buttons, a navigation bar that switches between the ALPR, playback, history and settings
 * views, and a content panel that shows one view user control at a time. The constructor runs the
 * designer layout and then a fixed initialization sequence. That sequence stops early, and the
 * form closes on load, when the license or prerequisite check fails. Other code reaches the form
 * through Global.mainForm and the IMainForm members to swap content, marshal work onto the UI
 * thread and change the grid division. Closing goes through an exit check, a settings save and a
 * background shutdown call.
 */
using ObdeNix.Common.Internationalization;
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Styles;
using ObdeNix.ALPR.UserControls.ViewModels.ALPR;
using ObdeNix.ALPR.UserControls.ViewModels.Common;
using ObdeNix.ALPR.UserControls.ViewModels.Playback;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.ViewModels.VisitCustomer;
using ObdeNix.LicenseKey.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Models.Favorite;
using ObdeNix.ALPR.Interface.AutoUpdater;
using CustomControls = ObdeNix.ALPR.UserControls.CustomControls;

namespace ObdeNix.ALPR.Interface
{
    public class MainForm : Form, IMainForm
    {
        #region variables
        /// <summary>
        /// Nav and toolbar buttons are created in InitializeNavItems, so they stay null when the
        /// license check fails and the form closes without running that step.
        /// </summary>
        private CustomControls.FormControls.NavItemButton _alprNavItemButton;
        private CustomControls.FormControls.NavItemButton _playbackNavItemButton;
        private CustomControls.FormControls.NavItemButton _settingNavItemButton;
        private CustomControls.FormControls.NavItemButton _visitHistoryNavItemButton;
        private CustomControls.FormControls.DivisionButton _divisionButton;
        private Button _fullScreenButton;
        private Button _searchCameraButton;
        /// <summary>
        /// Created in InitializeHeader, which must run before InitializeStyles because that step
        /// assigns this button's icon.
        /// </summary>
        private CustomControls.FormControls.IconTextButton _loginNameButton;
        /// <summary>
        /// Stays null until UpdateAllWhenFormLoaded runs after the first successful login, so
        /// CurrentVersion and CheckUpdateVersion need that to have happened.
        /// </summary>
        private AutoUpdaterApplication _autoUpdater;
        #endregion

        #region properties
        /// <summary>
        /// Reads from the auto-updater, so it is only usable once the first login has completed.
        /// </summary>
        public string CurrentVersion
        {
            get { return _autoUpdater.CurrentVersion; }
        }
        /// <summary>
        /// Toggled by the full-screen button and by F11, and read by ProcessCmdKey so that Escape
        /// leaves full screen only while it is on.
        /// </summary>
        private bool _fullScreenMode = false; 
        /// <summary>
        /// Set only by the close button after its own exit check, so FormClosing can skip a second
        /// check for that close.
        /// </summary>
        private bool _exitConfirmed = false;
        #endregion

        #region constructors
        /// <summary>
        /// The designer layout has to exist first, because InitializeAll restyles and repopulates
        /// the designer's panels.
        /// </summary>
        public MainForm(string[] args)
        {
            InitializeComponent();
            InitializeAll(args);
        } 
        #endregion

        #region Initialize
        /// <summary>
        /// The order matters: the font is set before the header, which reuses Font.FontFamily; the
        /// header creates the login button before InitializeStyles gives it an icon; the nav
        /// buttons exist before AssignEventHandler subscribes to them.
        /// </summary>
        private void InitializeAll(string[] args)
        {
            Global.mainForm = this;
            Global.ParseArguments(args);
            Global.InitializeLanguage();

            //Checking valid license, if not -> close form
            if (!Global.IsValidLicenseKey() || !Global.HasInstallVSCPlusPlus())
            { 
                // Closing is deferred to the Load event instead of happening here in the
                // constructor, and the method returns before any handler or nav button is set up.
                Load += MainForm_CloseFormLoaded;
                return;
            }

            InitializeFont();
            Global.InitializeAll();
            InitializeHeader();
            InitializeNavItems();
            InitializeStyles();
            SetMaximumSize();
            PlaybackViewModel.Instance.Initialize();
            AssignEventHandler();
        }
        private void InitializeFont()
        {
            // Every control that inherits the form font picks up this family and size, and the
            // title label derives its bold 8.5 pt font from it.
            Font = new Font(StyleManager.CurrentStyle.FontFamily, StyleManager.CurrentStyle.FontSize);
        }
        private void InitializeStyles()
        {
            BackColor = StyleManager.CurrentStyle.BgColor;
            headerContainerPanel.BackColor = StyleManager.CurrentStyle.HeaderBgColor;
            headerContainerPanel.ForeColor = StyleManager.CurrentStyle.HeaderForeColor;
            titleLabel.ForeColor = StyleManager.CurrentStyle.LogoForeColor;
            _loginNameButton.BackgroundImage = StyleManager.CurrentStyle.LoginUserIcon;
            minimizeWindowButton.BackgroundImage = StyleManager.CurrentStyle.MinimizeWindowIcon;
            // The designer starts the form maximized, so the button initially shows the restore
            // icon.
            maximizeWindowButton.BackgroundImage = StyleManager.CurrentStyle.NormalWindowIcon;
            closeWindowButton.BackgroundImage = StyleManager.CurrentStyle.CloseWindowIcon;
            headerNavHrPanel.BackColor = StyleManager.CurrentStyle.HrBgColor;

            navContainerPanel.BackColor = StyleManager.CurrentStyle.NavBgColor;

            mainContentPanel.BackColor = StyleManager.CurrentStyle.ContentBgColor;
            mainContentPanel.ForeColor = StyleManager.CurrentStyle.ContentColor;
        }
        /// <summary>
        /// The header is cleared and refilled so that its z-order is fixed. WinForms lays out
        /// docked controls starting with the last one added, so the title label, added last, is
        /// placed first on the left. The close button then takes the far right, with maximize and
        /// minimize to its left.
        /// </summary>
        private void InitializeHeader()
        {
            headerContainerPanel.Controls.Clear();
            titleLabel.Text = Global.GetAppTitle(true);
            titleLabel.Font = new Font(Font.FontFamily, 8.5f, FontStyle.Bold);
            Text = titleLabel.Text;

            _loginNameButton = new CustomControls.FormControls.IconTextButton();
            // The user name comes from the login view model at startup; UpdateWhenLogged rewrites
            // this text after each login.
            _loginNameButton.Text = StringResources.Find("LOGIN_NAME") + " " + LoginViewModel.Instance.CurrentUserLogin.Name;
            headerContainerPanel.Controls.Add(_loginNameButton);

            headerContainerPanel.Controls.Add(minimizeWindowButton);
            headerContainerPanel.Controls.Add(maximizeWindowButton);
            headerContainerPanel.Controls.Add(closeWindowButton);
            headerContainerPanel.Controls.Add(titleLabel);
        }
        /// <summary>
        /// All nav items dock Left, and docking starts with the last control added, so left to
        /// right they read ALPR, playback, history, settings. The right-docked toolbar slots read
        /// division, search camera, full screen, with full screen at the far right.
        /// </summary>
        private void InitializeNavItems()
        {
            _settingNavItemButton = new CustomControls.FormControls.NavItemButton();
            _settingNavItemButton.Dock = DockStyle.Left;
            _settingNavItemButton.Content = StringResources.Find("SETTING");
            _settingNavItemButton.Width = 100;
            navContainerPanel.Controls.Add(_settingNavItemButton);

            // The history button is always created so that event wiring and permission updates can
            // use it, but it is added to the bar only when LPR is supported.
            _visitHistoryNavItemButton = new CustomControls.FormControls.NavItemButton();
            _visitHistoryNavItemButton.Dock = DockStyle.Left;
            _visitHistoryNavItemButton.Content = StringResources.Find("HISTORY");
            _visitHistoryNavItemButton.Width = 100;
            if (Global.IsSupportLPR)
            { 
                navContainerPanel.Controls.Add(_visitHistoryNavItemButton);
            }

            _playbackNavItemButton = new CustomControls.FormControls.NavItemButton();
            _playbackNavItemButton.Dock = DockStyle.Left;
            _playbackNavItemButton.Content = StringResources.Find("PLAYBACK");
            _playbackNavItemButton.Width = 100;
            // Playback stays disabled until UpdateAllWhenFormLoaded enables it after the first
            // login.
            _playbackNavItemButton.Enabled = false;
            if (PlaybackViewModel.Instance.IsSupportPlayback())
            { 
                navContainerPanel.Controls.Add(_playbackNavItemButton);
            }

            _alprNavItemButton = new CustomControls.FormControls.NavItemButton();
            _alprNavItemButton.Dock = DockStyle.Left;
            // The label is chosen in order: parking mode wins, then VMS shows the live label,
            // otherwise the ALPR label.
            _alprNavItemButton.Content = (Global.IsParking ? StringResources.Find("PARKING_MODE") : (StringResources.Find(Global.IsVMS ? "LIVE_MODE" : "ALPR_MODE")));
            _alprNavItemButton.Width = 80;
            navContainerPanel.Controls.Add(_alprNavItemButton);

            var divisionButtonParent = new Panel();
            divisionButtonParent.Dock = DockStyle.Right;
            divisionButtonParent.Width = 37;
            divisionButtonParent.Margin = new Padding(0);
            divisionButtonParent.Padding = new Padding(3);
            _divisionButton = new CustomControls.FormControls.DivisionButton();
            _divisionButton.Dock = DockStyle.Right;
            _divisionButton.Width = 33;
            _divisionButton.BackColor = Color.FromArgb(100, 100, 100);
            _divisionButton.Division = DIVISION_ENUM.D1X1;
            _divisionButton.IsShowText = true;
            divisionButtonParent.Controls.Add(_divisionButton);
            navContainerPanel.Controls.Add(divisionButtonParent);

            // The search and full-screen buttons sit two levels deep: an outer slot panel, then a
            // cover panel painted with the division button's gray, then the button with a 2-pixel
            // border in the division button's border color. SetMainContent hides the whole outer
            // slot through Parent.Parent.
            var searchCameraButtonParent = new Panel();
            searchCameraButtonParent.Dock = DockStyle.Right;
            searchCameraButtonParent.Width = 38;
            searchCameraButtonParent.Margin = new Padding(0);
            searchCameraButtonParent.Padding = new Padding(3);

            var searchCameraButtonCover = new Panel();
            searchCameraButtonCover.Dock = DockStyle.Fill;
            searchCameraButtonCover.BackColor = _divisionButton.BackColor;
            searchCameraButtonCover.Padding = new Padding(3);

            searchCameraButtonParent.Controls.Add(searchCameraButtonCover);

            _searchCameraButton = new CustomControls.FormControls.NoFocusCueButton();
            _searchCameraButton.Dock = DockStyle.Fill;
            _searchCameraButton.BackgroundImage = StyleManager.CurrentStyle.SearchCameraIcon;
            _searchCameraButton.BackgroundImageLayout = ImageLayout.Center;
            _searchCameraButton.FlatStyle = FlatStyle.Flat;
            _searchCameraButton.FlatAppearance.BorderSize = 2;
            _searchCameraButton.FlatAppearance.BorderColor = _divisionButton.BorderColor.Color;
            searchCameraButtonCover.Controls.Add(_searchCameraButton);

            navContainerPanel.Controls.Add(searchCameraButtonParent);

            var fullScreenButtonParent = new Panel();
            fullScreenButtonParent.Dock = DockStyle.Right;
            fullScreenButtonParent.Width = 38;
            fullScreenButtonParent.Margin = new Padding(0);
            fullScreenButtonParent.Padding = new Padding(3);

            var fullScreenButtonCover = new Panel();
            fullScreenButtonCover.Dock = DockStyle.Fill;
            fullScreenButtonCover.BackColor = _divisionButton.BackColor;
            fullScreenButtonCover.Padding = new Padding(3);

            fullScreenButtonParent.Controls.Add(fullScreenButtonCover);

            _fullScreenButton = new CustomControls.FormControls.NoFocusCueButton();
            _fullScreenButton.Dock = DockStyle.Fill;
            _fullScreenButton.BackgroundImage = StyleManager.CurrentStyle.EnterFullScreenIcon;
            _fullScreenButton.BackgroundImageLayout = ImageLayout.Center;
            _fullScreenButton.FlatStyle = FlatStyle.Flat;
            _fullScreenButton.FlatAppearance.BorderSize = 2;
            _fullScreenButton.FlatAppearance.BorderColor = _divisionButton.BorderColor.Color;
            fullScreenButtonCover.Controls.Add(_fullScreenButton);

            navContainerPanel.Controls.Add(fullScreenButtonParent);
        }
        private void AssignEventHandler()
        {
            // Only reached when the license check passed, so on the early-close path none of these
            // handlers, including FormClosing, are attached.
            FormClosing += MainForm_FormClosing;
            Load += MainForm_Load;
            SizeChanged += MainForm_SizeChanged;
            _divisionButton.Click += _divisionButton_Click;
            _fullScreenButton.Click += _fullScreenButton_Click;
            _searchCameraButton.Click += _searchCameraButton_Click;
            _settingNavItemButton.Click += _settingNavItemButton_Click;
            _visitHistoryNavItemButton.Click += _visitHistoryNavItemButton_Click;
            _alprNavItemButton.Click += _alprNavItemButton_Click;
            _playbackNavItemButton.Click += _playbackNavItemButton_Click;
            _loginNameButton.Click += _loginNameButton_Click;

            headerContainerPanel.MouseDown += headerContent_MouseDown;
            headerContainerPanel.MouseMove += headerContent_MouseMove;
            headerContainerPanel.MouseUp += headerContent_MouseUp;
            headerContainerPanel.MouseDoubleClick += HeaderContainerPanel_MouseDoubleClick;
        }
        /// <summary>
        /// The form has no border, so maximizing is clamped to the primary screen's working area,
        /// which leaves the taskbar visible. SizeChanged calls this again to pick up any change in
        /// that area.
        /// </summary>
        private void SetMaximumSize()
        {
            MaximumSize = Screen.PrimaryScreen.WorkingArea.Size;
            MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
        }
        /// <summary>
        /// Runs once, after the first login. It enables playback, starts the supervisor with the
        /// plain app title and begins automatic update checks.
        /// </summary>
        private void UpdateAllWhenFormLoaded()
        {
            _playbackNavItemButton.Enabled = true;
            Global.StartSupervisorApp(Global.GetAppTitle(false));
            _autoUpdater = new AutoUpdaterApplication(this);
            _autoUpdater.StartAutoCheckForUpdate();
        }
        #endregion

        #region properties
        public Form FormControl
        {
            get { return this; }
        }
        public APP_TYPE_ENUM AppType
        {
            get { return APP_TYPE_ENUM.ALPR; }
        }
        public UserControl MainContent
        {
            get { return userControlOpened; }
            set { SetMainContent(value); }
        }
        /// <summary>
        /// The control is added to the content panel only on its first use, so later switches just
        /// reorder the existing children. The previous view is closed before the new one is opened
        /// and brought to the front of the fill-docked panel.
        /// </summary>
        private void SetMainContent(UserControl userControl)
        {
            if (FindMainContentControl(userControl) == null)
                mainContentPanel.Controls.Add(userControl);

            if (userControlOpened != null && userControlOpened is IView)
            { 
                ((IView)userControlOpened).CloseView();
            }

            preUserControlOpen = userControlOpened;
            userControlOpened = userControl;
            userControl.BringToFront();

            if (userControlOpened != null && userControlOpened is IView)
            {
                ((IView)userControlOpened).OpenView();
            }

            // The search camera slot is shown only in VMS mode and only when the new content
            // implements ISearchView; in every other case it is hidden.
            if (Global.IsVMS && userControlOpened != null && userControlOpened is ISearchView)
            {
                _searchCameraButton.Parent.Parent.Visible = true; 
            }
            else
            {
                _searchCameraButton.Parent.Parent.Visible = false;
            }
        }
        /// <summary>
        /// Compares by reference and returns null when the control is not yet a child of the
        /// content panel.
        /// </summary>
        private UserControl FindMainContentControl(UserControl userControl)
        {
            foreach (Control c in mainContentPanel.Controls)
            {
                if (c == userControl)
                    return (UserControl)c;
            }
            return null;
        }

        public Control HideControls
        {
            set { SetHideControls(value); }
        }
        /// <summary>
        /// Hands controls to a 2×2 panel that sits outside the main layout, so they join the form's
        /// control tree but are clipped to a couple of pixels.
        /// </summary>
        private void SetHideControls(Control control)
        {
            hideContainerPanel.Controls.Add(control);
        }
        #endregion



        #region Action
        /// <summary>
        /// Queues the callback on the UI thread without waiting. Exceptions thrown by BeginInvoke
        /// itself, such as when the form's handle does not exist or is already disposed, are
        /// swallowed.
        /// </summary>
        public void BeginMainFormInvoke(Action callback)
        {
            try
            { 
                BeginInvoke(callback);
            }
            catch { }
        }
        /// <summary>
        /// Runs the callback inline on the UI thread, where its exceptions propagate. From other
        /// threads it blocks on Invoke, and any exception, including one rethrown from the
        /// callback, is swallowed.
        /// </summary>
        public void MainFormInvoke(Action callback)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(callback);
                }
                catch { }
            }
            else
            {
                callback();
            }
        }
        #endregion

        #region others
        private UserControl preUserControlOpen;
        /// <summary>
        /// The content control currently in front; SetMainContent updates it, and closing, key
        /// routing and the search button act on it.
        /// </summary>
        private UserControl userControlOpened;
        /// <summary>
        /// The null check covers calls made before InitializeNavItems, or after a failed license
        /// check. Free text is kept only for the Custom division; any other division clears it.
        /// </summary>
        public void SetDivision(DIVISION_ENUM division, string divisionText)
        {
            if (_divisionButton != null)
            {
                _divisionButton.DivisionText = (division == DIVISION_ENUM.Custom) ? divisionText : null;
                _divisionButton.Division = division;
            }
        }

        public void CheckUpdateVersion()
        {
            _autoUpdater.CheckForUpdateProc();
        }

        /// <summary>
        /// Returns the full bounds, including the taskbar, of the screen that holds most of the
        /// form, which can differ from the primary screen that SetMaximumSize uses.
        /// </summary>
        public Rectangle GetScreenSize()
        {
            return Screen.FromControl(this).Bounds;
        }

        public void SetSaveBadImg(bool isSave)
        {
            Global.SaveBadImg = isSave;
        }
        #endregion

        #region event handler
        /// <summary>
        /// Refreshes the user name and sets the visibility of the history and settings items from
        /// the logged-in user's menu permissions.
        /// </summary>
        private void UpdateWhenLogged()
        {
            _loginNameButton.Text = StringResources.Find("LOGIN_NAME") + " " + LoginViewModel.Instance.CurrentUserLogin.Name;
            _visitHistoryNavItemButton.Visible = LoginViewModel.Instance.CurrentUserLogin.HasPermission(USER_PERMISSION_ENUM.History_ApplicationMenu);
            _settingNavItemButton.Visible = LoginViewModel.Instance.CurrentUserLogin.HasPermission(USER_PERMISSION_ENUM.Settings_ApplicationMenu);
        }
        /// <summary>
        /// The content panel is hidden while the login runs, so nothing shows behind it. A failed
        /// or cancelled login pauses the native thread and closes the form.
        /// </summary>
        private void ShowLoginForm(bool isReLogin = false)
        {
            mainContentPanel.Visible = false;
            if (LoginViewModel.Instance.Login())
            {
                UpdateWhenLogged();
                mainContentPanel.Visible = true;
                if (isReLogin)
                    UpdateWhenReLogin();
                else
                    UpdateWhenFirstLogin();
            }
            else
            {
                Global.SetPauseCPlusPlusThread(true);
                Close();
            }
        }
        /// <summary>
        /// Settings are refreshed first, then the ALPR view is opened, and only then is the ALPR
        /// view model told about the new user.
        /// </summary>
        private void UpdateWhenReLogin()
        {
            SettingViewModel.Instance.UpdateWhenReLogin();
            OpenALPRView();
            ALPRViewModel.Instance.UpdateWhenReLogin();
        }
        private void UpdateWhenFirstLogin()
        {
            OpenALPRView();
            UpdateAllWhenFormLoaded();
        }

        /// <summary>
        /// A login is shown at startup only when auto-login is off and the security setting forces
        /// it; otherwise the first-login setup runs directly.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!Global.IsAutoLogin && UserAndSecuritySettingViewModel.Instance.Setting.SecuritySetting.IsForceLoginWhenStartup())
            {
                ShowLoginForm();
            }
            else
            {
                UpdateWhenFirstLogin();
            }
        }
        private void MainForm_CloseFormLoaded(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// On the close button the exit check and the open view's ExitApp both run first, and
        /// either one can stop the exit.
        /// </summary>
        private void closeWindowButton_Click(object sender, EventArgs e)
        {
            if (!Global.CheckPassWhenExit())
                return;
            
            if (userControlOpened != null && userControlOpened is IView)
            {
                if (!((IView)userControlOpened).ExitApp())
                    return;
            }

            // The thread is paused and settings are saved before Close. FormClosing then closes
            // without asking for the exit password again.
            Global.SetPauseCPlusPlusThread(true);
            AppSettingViewModel.Instance.SaveSettingForce();
            Global.WriteLog("Người dùng đóng app");
            _exitConfirmed = true;
            Close();
        }
        /// <summary>
        /// Has an effect only in parking mode, where the toolbar slots are hidden on the ALPR view
        /// and shown on playback; in every other mode the toolbar is left as it is.
        /// </summary>
        private void VisibleToolbarButton(bool visible)
        {
            if (!Global.IsParking)
            {
                return;
            }
            _searchCameraButton.Parent.Visible = visible;
            _divisionButton.Parent.Visible = visible;
            _fullScreenButton.Parent.Visible = visible;
        }
        /// <summary>
        /// The Actived flag on the nav button acts as the guard: a second click on an already
        /// active item does nothing. Only the ALPR and playback handlers change these flags.
        /// </summary>
        private void OpenALPRView()
        {
            if (_alprNavItemButton.Actived)
                return;
            _alprNavItemButton.Actived = true;
            _playbackNavItemButton.Actived = false;
            VisibleToolbarButton(false);
            ALPRViewModel.Instance.Open();
        }
        private void OpenPlaybackView()
        {
            if (_playbackNavItemButton.Actived)
                return;
            _playbackNavItemButton.Actived = true;
            _alprNavItemButton.Actived = false;
            VisibleToolbarButton(true);
            PlaybackViewModel.Instance.Open();
        }
        private void _settingNavItemButton_Click(object sender, EventArgs e)
        {
            SettingViewModel.Instance.Open();
        }
        private void _alprNavItemButton_Click(object sender, EventArgs e)
        {
            OpenALPRView();
        }
        private void _playbackNavItemButton_Click(object sender, EventArgs e)
        {
            OpenPlaybackView();
        }
        private void _visitHistoryNavItemButton_Click(object sender, EventArgs e)
        {
            VisitCustomerViewModel.Instance.Open();
        }
        /// <summary>
        /// Re-login is offered only when the forced-login setting is on; otherwise clicking the
        /// name does nothing.
        /// </summary>
        private void _loginNameButton_Click(object sender, EventArgs e)
        {
            if (UserAndSecuritySettingViewModel.Instance.Setting.SecuritySetting.IsForceLoginWhenStartup())
            {
                ShowLoginForm(true);
            }
        }
        /// <summary>
        /// Rendering is paused while the window is minimized and resumed on any other state, and
        /// the maximum size is refreshed each time.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                Global.ResumeSDLRender();
                SetMaximumSize();
            }
            else
            {
                Global.PauseSDLRender();
            }
        }
        /// <summary>
        /// Close() called from code also reports UserClosing, so the login-failure path passes
        /// through this check too. When the check fails, the close is cancelled and the native
        /// thread that the caller paused is resumed.
        /// </summary>
        private async void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close button has already asked for the exit password, so it is not asked twice.
            if (e.CloseReason == CloseReason.UserClosing && !_exitConfirmed)
            {
                if (!Global.CheckPassWhenExit())
                {
                    Global.SetPauseCPlusPlusThread(false);
                    e.Cancel = true;
                    return;
                }
            }
            if (userControlOpened != null && userControlOpened is IView)
            { 
                ((IView)userControlOpened).CloseView();
            }
            // Because the handler is async void, it returns to WinForms at this await, so the form
            // finishes closing while ExitApp runs on a pool thread.
            await Task.Factory.StartNew(() =>
            {
                Global.ExitApp(e.CloseReason);
            });
        }
        /// <summary>
        /// Rendering is paused around the state change. The icon is swapped to show what the next
        /// click will do: after restoring it shows maximize, and after maximizing it shows restore.
        /// </summary>
        private void MaximizeWindowButtonClicked()
        {
            Global.PauseSDLRender();
            if (WindowState == FormWindowState.Maximized)
            {
                maximizeWindowButton.BackgroundImage = StyleManager.CurrentStyle.MaximizeWindowIcon;
                WindowState = FormWindowState.Normal;
            }
            else
            {
                maximizeWindowButton.BackgroundImage = StyleManager.CurrentStyle.NormalWindowIcon;
                WindowState = FormWindowState.Maximized;
            }
            Global.ResumeSDLRender();

        }
        private void maximizeWindowButton_Click(object sender, EventArgs e)
        {
            MaximizeWindowButtonClicked();
        }
        /// <summary>
        /// SizeChanged will also see Minimized and pause again, and rendering resumes when the
        /// window is restored.
        /// </summary>
        private void minimizeWindowButton_Click(object sender, EventArgs e)
        {
            Global.PauseSDLRender();
            WindowState = FormWindowState.Minimized;
        }
        private void _searchCameraButton_Click(object sender, EventArgs e)
        {
            if (userControlOpened != null && userControlOpened is ISearchView)
            {
                ((ISearchView)userControlOpened).SearchCameraMainButtonClick();
            }
        }
        private void _fullScreenButton_Click(object sender, EventArgs e)
        {
            _fullScreenMode = !_fullScreenMode;
            SetFullScreenMode(_fullScreenMode);
        }

        /// <summary>
        /// Full screen hides only the header and its separator line, so the nav bar stays visible.
        /// The ALPR view model is told about the new mode, with rendering paused during the change.
        /// </summary>
        private void SetFullScreenMode(bool isFullScreenMode)
        {
            Global.PauseSDLRender();
            headerContainerPanel.Visible = !isFullScreenMode;
            headerNavHrPanel.Visible = !isFullScreenMode;
            _fullScreenButton.BackgroundImage = (isFullScreenMode ? StyleManager.CurrentStyle.ExitFullScreenIcon : StyleManager.CurrentStyle.EnterFullScreenIcon);
            ALPRViewModel.Instance.UpdateWhenFullScreenModeChanged(_fullScreenMode);
            Global.ResumeSDLRender();
        }
        /// <summary>
        /// If the current view's favorite has a saved layout, the button edits that layout;
        /// otherwise it opens the grid division picker.
        /// </summary>
        private void _divisionButton_Click(object sender, EventArgs e)
        {
            //Nếu đã tạo layout => hiển thị dialog chỉnh sửa
            var fav_view = GetViewUserControl().FavoriteView;
            if (fav_view != null && fav_view.Layout != null)
            {
                ShowUpdateCustomLayoutDialog();
            }
            else //Hiển thị divisionbox
            {
                ShowDivisionBox();                
            }            
        }
        /// <summary>
        /// The dialog edits a clone, so cancelling leaves the live favorite untouched. The view
        /// switches to the Custom division only when the save returns true.
        /// </summary>
        private void ShowUpdateCustomLayoutDialog()
        {
            FavoriteViewModel fav_view = GetViewUserControl().FavoriteView.Clone();
            CustomLayoutUserControl favs_ctrl = new CustomLayoutUserControl(fav_view.Layout);
            if (!favs_ctrl.ShowCustomDialog())
            {
                return;
            }
            fav_view.Layout = favs_ctrl.CustomLayoutModel;
            bool success = false;

            bool isSucc = FavoriteViewViewModel.Instance.SaveFavoriteView(fav_view, out success, false);
            if (isSucc)
            {
                if (Global.ViewMode == VIEW_MODE_ENUM.ALPR)
                {
                    ALPRViewModel.Instance.UpdateDivisionView(DIVISION_ENUM.Custom);
                }
                else if (Global.ViewMode == VIEW_MODE_ENUM.Playback)
                {
                    PlaybackViewModel.Instance.UpdateDivisionView(DIVISION_ENUM.Custom);
                }
            }
        }
        private void ShowDivisionBox()
        {
            // The picker opens without blocking at the cursor position, preselected with the
            // current division, and reports the user's choice through
            // DivisionBoxWindow_DivisionChanged.
            var divisionBoxForm = new DivisionBoxForm(Cursor.Position, _divisionButton.Division, DivisionBoxWindow_DivisionChanged,
                null, false);
            divisionBoxForm.Show();
        }
        /// <summary>
        /// The button shows the new division first. The channel toolbar height is reset to 20
        /// before the active view is rebuilt, and nothing is rebuilt when the view mode is neither
        /// ALPR nor playback.
        /// </summary>
        private void DivisionBoxWindow_DivisionChanged(DIVISION_ENUM division)
        {
            _divisionButton.Division = division;
            //Reset prev height before
            Global.ChannelToolBarHeight = 20;
            if (Global.ViewMode == VIEW_MODE_ENUM.ALPR)
            {
                ALPRViewModel.Instance.UpdateDivisionView(division);
            }
            else if (Global.ViewMode == VIEW_MODE_ENUM.Playback)
            {
                PlaybackViewModel.Instance.UpdateDivisionView(division);
            }
        }
        /// <summary>
        /// Dispatches on Global.ViewMode and returns null for any other mode.
        /// </summary>
        private ViewUserControl GetViewUserControl()
        {
            if (Global.ViewMode == VIEW_MODE_ENUM.ALPR)
            {
                return ALPRViewModel.Instance.GetViewUserControl();
            }
            else if (Global.ViewMode == VIEW_MODE_ENUM.Playback)
            {
                return PlaybackViewModel.Instance.GetViewUserControl();
            }
            return null;
        }
        /// <summary>
        /// The checks are independent, so one key can trigger several actions. Keys are always
        /// passed on to base, and so to the view as well. Each comparison is exact, so Ctrl+Alt+F
        /// matches only the playback form check and not the Ctrl+F search check.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F11 ||(keyData == Keys.Escape && _fullScreenMode) )
            {
                _fullScreenButton_Click(this, EventArgs.Empty);
            }
            if (userControlOpened != null && userControlOpened is IView)
            {
                ((IView)userControlOpened).HandleProcessKeyDown(keyData);
            }
            if (keyData == (Keys.F | Keys.Control) && userControlOpened != null && userControlOpened is ISearchView)
            {
                ((ISearchView)userControlOpened).SearchCameraMainButtonClick();
            }

            if (keyData == (Keys.Y | Keys.Control | Keys.Alt))
            {
                Global.ShowDebugForm();
            }
            if (keyData == (Keys.F | Keys.Control | Keys.Alt) && userControlOpened is IPlaybackView)
            {
                ((IPlaybackView)userControlOpened).ShowFixRecordFileForm();
            }
            if(keyData == (Keys.N | Keys.Control | Keys.Alt))
            {
                Global.ShowSyncConfigForm();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        /// <summary>
        /// Drag state for moving the borderless window by its header. Only presses on the bare
        /// header panel start a drag, because mouse events on child controls such as the title
        /// label are not raised on the panel.
        /// </summary>
        private bool dragging = false;
        private Point dragCursorPoint;
        private Point dragFormPoint;
        private void headerContent_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            dragCursorPoint = Cursor.Position;
            dragFormPoint = Location;
        }

        private void headerContent_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                // The form moves by the cursor's offset from the press point. For example, a press
                // at (500,20) with the form at (100,0), followed by a move to (530,45), gives a
                // diff of (30,25) and moves the form to (130,25).
                var diff = Point.Subtract(Cursor.Position, new Size(dragCursorPoint));
                Location = Point.Add(dragFormPoint, new Size(diff));
            }
        }

        private void headerContent_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

        /// <summary>
        /// Double-clicking the header with the left button toggles maximize the same way the header
        /// button does.
        /// </summary>
        private void HeaderContainerPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            { 
                MaximizeWindowButtonClicked();
            }
        }

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer stacks a 36-pixel header, a 1-pixel separator and a 32-pixel nav bar at the
        /// top of panel2, and mainContentPanel fills the rest. hideContainerPanel is added directly
        /// to the form, outside that layout.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel headerContainerPanel;
        private System.Windows.Forms.Label titleLabel;
        private CustomControls.FormControls.NoFocusCueButton minimizeWindowButton;
        private CustomControls.FormControls.NoFocusCueButton maximizeWindowButton;
        private CustomControls.FormControls.NoFocusCueButton closeWindowButton;
        private System.Windows.Forms.Panel navContainerPanel;
        private System.Windows.Forms.Panel headerNavHrPanel;
        private System.Windows.Forms.Panel mainContentPanel;
        private System.Windows.Forms.Panel hideContainerPanel;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.mainContentPanel = new System.Windows.Forms.Panel();
            this.navContainerPanel = new System.Windows.Forms.Panel();
            this.headerNavHrPanel = new System.Windows.Forms.Panel();
            this.headerContainerPanel = new System.Windows.Forms.Panel();
            this.minimizeWindowButton = new ObdeNix.ALPR.UserControls.CustomControls.FormControls.NoFocusCueButton();
            this.maximizeWindowButton = new ObdeNix.ALPR.UserControls.CustomControls.FormControls.NoFocusCueButton();
            this.closeWindowButton = new ObdeNix.ALPR.UserControls.CustomControls.FormControls.NoFocusCueButton();
            this.titleLabel = new System.Windows.Forms.Label();
            this.hideContainerPanel = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.headerContainerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(994, 572);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mainContentPanel);
            this.panel2.Controls.Add(this.navContainerPanel);
            this.panel2.Controls.Add(this.headerNavHrPanel);
            this.panel2.Controls.Add(this.headerContainerPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(1, 1);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panel2.Size = new System.Drawing.Size(992, 570);
            this.panel2.TabIndex = 0;
            // 
            // mainContentPanel
            // 
            this.mainContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainContentPanel.Location = new System.Drawing.Point(0, 70);
            this.mainContentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainContentPanel.Name = "mainContentPanel";
            this.mainContentPanel.Size = new System.Drawing.Size(992, 500);
            this.mainContentPanel.TabIndex = 3;
            // 
            // navContainerPanel
            // 
            this.navContainerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navContainerPanel.Location = new System.Drawing.Point(0, 38);
            this.navContainerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.navContainerPanel.Name = "navContainerPanel";
            this.navContainerPanel.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.navContainerPanel.Size = new System.Drawing.Size(992, 32);
            this.navContainerPanel.TabIndex = 1;
            // 
            // headerNavHrPanel
            // 
            this.headerNavHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerNavHrPanel.Location = new System.Drawing.Point(0, 37);
            this.headerNavHrPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerNavHrPanel.Name = "headerNavHrPanel";
            this.headerNavHrPanel.Size = new System.Drawing.Size(992, 1);
            this.headerNavHrPanel.TabIndex = 2;
            // 
            // headerContainerPanel
            // 
            this.headerContainerPanel.Controls.Add(this.minimizeWindowButton);
            this.headerContainerPanel.Controls.Add(this.maximizeWindowButton);
            this.headerContainerPanel.Controls.Add(this.closeWindowButton);
            this.headerContainerPanel.Controls.Add(this.titleLabel);
            this.headerContainerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerContainerPanel.Location = new System.Drawing.Point(0, 1);
            this.headerContainerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerContainerPanel.Name = "headerContainerPanel";
            this.headerContainerPanel.Size = new System.Drawing.Size(992, 36);
            this.headerContainerPanel.TabIndex = 0;
            // 
            // minimizeWindowButton
            // 
            this.minimizeWindowButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.minimizeWindowButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.minimizeWindowButton.FlatAppearance.BorderSize = 0;
            this.minimizeWindowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minimizeWindowButton.Location = new System.Drawing.Point(857, 0);
            this.minimizeWindowButton.Name = "minimizeWindowButton";
            this.minimizeWindowButton.Size = new System.Drawing.Size(45, 36);
            this.minimizeWindowButton.TabIndex = 2;
            this.minimizeWindowButton.UseVisualStyleBackColor = true;
            this.minimizeWindowButton.Click += new System.EventHandler(this.minimizeWindowButton_Click);
            // 
            // maximizeWindowButton
            // 
            this.maximizeWindowButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.maximizeWindowButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.maximizeWindowButton.FlatAppearance.BorderSize = 0;
            this.maximizeWindowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.maximizeWindowButton.Location = new System.Drawing.Point(902, 0);
            this.maximizeWindowButton.Name = "maximizeWindowButton";
            this.maximizeWindowButton.Size = new System.Drawing.Size(45, 36);
            this.maximizeWindowButton.TabIndex = 3;
            this.maximizeWindowButton.UseVisualStyleBackColor = true;
            this.maximizeWindowButton.Click += new System.EventHandler(this.maximizeWindowButton_Click);
            // 
            // closeWindowButton
            // 
            this.closeWindowButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.closeWindowButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.closeWindowButton.FlatAppearance.BorderSize = 0;
            this.closeWindowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeWindowButton.Location = new System.Drawing.Point(947, 0);
            this.closeWindowButton.Name = "closeWindowButton";
            this.closeWindowButton.Size = new System.Drawing.Size(45, 36);
            this.closeWindowButton.TabIndex = 4;
            this.closeWindowButton.UseVisualStyleBackColor = true;
            this.closeWindowButton.Click += new System.EventHandler(this.closeWindowButton_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.titleLabel.Image = global::ObdeNix.ALPR.Interface.Properties.Resources.icon_app;
            this.titleLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.titleLabel.Size = new System.Drawing.Size(331, 36);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "VISTAGATE ALPR CLIENT";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // hideContainerPanel
            // 
            this.hideContainerPanel.Location = new System.Drawing.Point(594, 60);
            this.hideContainerPanel.Name = "hideContainerPanel";
            this.hideContainerPanel.Size = new System.Drawing.Size(2, 2);
            this.hideContainerPanel.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 572);
            this.Controls.Add(this.hideContainerPanel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.headerContainerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
