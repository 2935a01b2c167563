/*
 * Supplies the single playback view model. CreateView gives the base class a
 * PlaybackViewUserControl. Initialize builds that view ahead of time only when playback is
 * supported.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.ViewModels.Common;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNix.ALPR.UserControls.Views.Playback;

namespace ObdeNix.ALPR.UserControls.ViewModels.Playback
{
    public class PlaybackViewModel : MainViewModel
    {
        public static PlaybackViewModel Instance { get; } = new PlaybackViewModel();

        private PlaybackViewModel() : base(VIEW_MODE_ENUM.Playback)
        {
        }

        protected override ViewUserControl CreateView()
        {
            return new PlaybackViewUserControl();
        }

        public bool IsSupportPlayback()
        {
            // Playback is supported exactly when RecordFolder is non-blank, so a path of "  "
            // gives false and Initialize does nothing.
            return !string.IsNullOrWhiteSpace(AppSettingViewModel.Instance.Setting.RecordFolder);
        }

        /// <summary>
        /// Builds the playback view ahead and parks it in the main window's hidden controls.
        /// </summary>
        public void Initialize()
        {
            if (IsSupportPlayback())
            {
                Global.mainForm.HideControls = GetViewUserControl();
            }
        }
    }
}
