/*
 * Base for view models that own one main view. Each subclass supplies the view through CreateView,
 * which runs once on first request. Open makes this mode the global one, swaps the view into the
 * main window and passes the view's division on to the window.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Views.Common;

namespace ObdeNix.ALPR.UserControls.ViewModels.Common
{
    /// <summary>
    /// Owns one main view and puts it in the main window's content area.
    /// </summary>
    public abstract class MainViewModel
    {
        private readonly VIEW_MODE_ENUM _viewMode;
        private ViewUserControl _view;

        protected MainViewModel(VIEW_MODE_ENUM viewMode)
        {
            _viewMode = viewMode;
        }

        protected abstract ViewUserControl CreateView();

        public ViewUserControl GetViewUserControl()
        {
            // Built once and reused, so the same view object comes back on every later open.
            return _view ?? (_view = CreateView());
        }

        public void Open()
        {
            Global.ViewMode = _viewMode;
            ViewUserControl view = GetViewUserControl();
            Global.mainForm.MainContent = view;
            Global.mainForm.SetDivision(view.Division, view.DivisionText);
        }

        public void UpdateDivisionView(DIVISION_ENUM division)
        {
            ViewUserControl view = GetViewUserControl();
            view.UpdateDivision(division);
            // DivisionText is read after UpdateDivision, so the main window gets the text as it
            // stands after the change.
            Global.mainForm.SetDivision(division, view.DivisionText);
        }
    }
}
