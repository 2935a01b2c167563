/*
 * Data for one view mode's favourite: a grid layout defaulting to 2 by 2, whose text is rows then
 * columns, so 3 rows and 4 columns read 3x4.
 */
using ObdeNix.ALPR.UserControls.Base;

namespace ObdeNix.ALPR.UserControls.Models.Favorite
{
    public class CustomLayoutModel
    {
        public int Rows { get; set; } = 2;
        public int Columns { get; set; } = 2;

        public override string ToString()
        {
            return Rows + "x" + Columns;
        }
    }

    /// <summary>
    /// The favourite view of one view mode: its custom grid layout.
    /// </summary>
    public class FavoriteViewModel
    {
        public VIEW_MODE_ENUM ViewMode { get; set; }
        public CustomLayoutModel Layout { get; set; }

        /// <summary>
        /// Copies the layout into a new object, so later edits to this instance do not reach the
        /// copy; a null layout stays null.
        /// </summary>
        public FavoriteViewModel Clone()
        {
            return new FavoriteViewModel
            {
                ViewMode = ViewMode,
                Layout = Layout == null ? null : new CustomLayoutModel { Rows = Layout.Rows, Columns = Layout.Columns }
            };
        }
    }
}
