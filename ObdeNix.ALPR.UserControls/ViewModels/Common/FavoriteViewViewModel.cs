using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Models.Favorite;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.ALPR.UserControls.Views.Common;
using System;

namespace ObdeNix.ALPR.UserControls.ViewModels.Common
{
    public class FavoriteViewViewModel
    {
        public static FavoriteViewViewModel Instance { get; } = new FavoriteViewViewModel();

        /// <summary>
        /// Keeps the favourite view for the open view and in the app setting. The last argument is
        /// kept for the caller; no code shows its use.
        /// </summary>
        public bool SaveFavoriteView(FavoriteViewModel favoriteView, out bool success, bool flag)
        {
            var view = (ViewUserControl)Global.mainForm.MainContent;
            favoriteView.ViewMode = view.ViewMode;
            view.FavoriteView = favoriteView;

            var favoriteViews = AppSettingViewModel.Instance.Setting.FavoriteViews;
            favoriteViews.RemoveAll(item => item.ViewMode == favoriteView.ViewMode);
            favoriteViews.Add(favoriteView.Clone());
            try
            {
                AppSettingViewModel.Instance.SaveSettingForce();
                success = true;
            }
            catch (Exception ex)
            {
                Global.WriteLog("Cannot save favorite view: " + ex.Message);
                success = false;
            }
            return success;
        }
    }
}
