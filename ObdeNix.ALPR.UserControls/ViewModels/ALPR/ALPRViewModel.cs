/*
 * Singleton view model for the ALPR view mode. The base class creates its view on first request
 * and shows it; the two update methods reopen the view after a new login or pass the full-screen
 * state on.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.ViewModels.Common;
using ObdeNix.ALPR.UserControls.Views.ALPR;
using ObdeNix.ALPR.UserControls.Views.Common;

namespace ObdeNix.ALPR.UserControls.ViewModels.ALPR
{
    public class ALPRViewModel : MainViewModel
    {
        public static ALPRViewModel Instance { get; } = new ALPRViewModel();

        /// <summary>
        /// The private constructor leaves Instance as the only object.
        /// </summary>
        private ALPRViewModel() : base(VIEW_MODE_ENUM.ALPR)
        {
        }

        protected override ViewUserControl CreateView()
        {
            return new ALPRViewUserControl();
        }

        /// <summary>
        /// Opens the view again for the user who logged in.
        /// </summary>
        public void UpdateWhenReLogin()
        {
            Open();
        }

        public void UpdateWhenFullScreenModeChanged(bool isFullScreenMode)
        {
            // Creates the view first if it does not exist yet.
            GetViewUserControl().IsFullScreenMode = isFullScreenMode;
        }
    }
}
