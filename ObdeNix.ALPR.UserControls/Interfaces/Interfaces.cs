using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.LicenseKey.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Interfaces
{
    /// <summary>
    /// The client's main window as the views and view models reach it through Global.mainForm.
    /// </summary>
    public interface IMainForm
    {
        string CurrentVersion { get; }
        Form FormControl { get; }
        APP_TYPE_ENUM AppType { get; }
        UserControl MainContent { get; set; }
        Control HideControls { set; }
        void BeginMainFormInvoke(Action callback);
        void MainFormInvoke(Action callback);
        void SetDivision(DIVISION_ENUM division, string divisionText);
        void CheckUpdateVersion();
        Rectangle GetScreenSize();
        void SetSaveBadImg(bool isSave);
    }

    /// <summary>
    /// A view that the main window shows in its content area.
    /// </summary>
    public interface IView
    {
        void OpenView();
        void CloseView();
        void HandleProcessKeyDown(Keys keyData);
        /// <summary>
        /// False keeps the application open.
        /// </summary>
        bool ExitApp();
    }

    public interface ISearchView
    {
        void SearchCameraMainButtonClick();
    }

    public interface IPlaybackView
    {
        void ShowFixRecordFileForm();
    }
}
