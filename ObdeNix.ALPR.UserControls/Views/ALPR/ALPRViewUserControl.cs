/*
 * Gives the live ALPR view a camera search. The user types a name, and the first cell whose
 * caption contains it, ignoring case, is selected through the base view's SelectCell. If no cell
 * matches, a message is shown instead.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNix.Common.Internationalization;
using System;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Views.ALPR
{
    public class ALPRViewUserControl : ViewUserControl, ISearchView
    {
        public ALPRViewUserControl() : base(VIEW_MODE_ENUM.ALPR)
        {
        }

        public ChannelCell FindCell(string cameraName)
        {
            // This is a substring test on the trimmed name, so "cam" matches "Camera 1". A blank
            // name matches the first cell, because IndexOf of an empty string is 0.
            return Cells.Find(cell => cell.Text.IndexOf(cameraName.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Asks a camera name and selects its cell.
        /// </summary>
        public void SearchCameraMainButtonClick()
        {
            string[] values = InputForm.Ask(StringResources.Find("SEARCH_CAMERA"), new[] { StringResources.Find("CAMERA_NAME") }, null);
            if (values == null)
            {
                return;
            }
            ChannelCell cell = FindCell(values[0]);
            if (cell == null)
            {
                MessageBox.Show(FindForm(), StringResources.Find("NOT_FOUND_CAMERA"), StringResources.Find("INFOMATION"));
                return;
            }
            SelectCell(cell);
        }
    }
}
