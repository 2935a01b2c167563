/*
 * Lays out a grid of camera cells for one view mode and tracks which cell is selected.
 * ViewUserControl owns a TableLayoutPanel. UpdateDivision disposes and recreates every
 * ChannelCell, and Cells reads the current cells back from that panel. The grid size comes from
 * the division, or from the favourite view's custom layout when the division is Custom. A
 * ChannelCell paints only a caption bar and a selection frame, and skips painting while the engine
 * reports rendering paused.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Interfaces;
using ObdeNix.ALPR.UserControls.Models.Favorite;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.Common.Internationalization;
using ObdeNixALPRCpp;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Views.Common
{
    /// <summary>
    /// Stands in for one camera's video; the renderer is not rebuilt. While the renderer is paused
    /// the cell does not redraw.
    /// </summary>
    public class ChannelCell : Control
    {
        private bool _isSelected;
        private bool _isToolBarVisible = true;

        public ChannelCell(string cameraName)
        {
            Text = cameraName;
            Dock = DockStyle.Fill;
            Margin = new Padding(1);
            BackColor = Color.Black;
            ForeColor = Color.White;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Counts only the paints that ran past the pause check.
        /// </summary>
        public int RenderedFrames { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; Invalidate(); }
        }

        public bool IsToolBarVisible
        {
            get { return _isToolBarVisible; }
            set { _isToolBarVisible = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Engine.IsRenderPaused)
            {
                return;
            }
            RenderedFrames++;
            if (IsToolBarVisible)
            {
                e.Graphics.FillRectangle(Brushes.DimGray, 0, 0, Width, Global.ChannelToolBarHeight);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(3, 3), ForeColor);
            }
            if (IsSelected)
            {
                // Width - 1 and Height - 1 keep the right and bottom edges of the one-pixel frame
                // inside the cell.
                e.Graphics.DrawRectangle(Pens.Yellow, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    /// <summary>
    /// Lays its channel cells in the grid of its division, or of its favourite view's custom layout.
    /// </summary>
    public class ViewUserControl : UserControl, IView
    {
        private readonly TableLayoutPanel _gridPanel;
        private bool _isFullScreenMode;

        public ViewUserControl(VIEW_MODE_ENUM viewMode)
        {
            ViewMode = viewMode;
            Dock = DockStyle.Fill;
            _gridPanel = new TableLayoutPanel { Dock = DockStyle.Fill, Margin = new Padding(0) };
            Controls.Add(_gridPanel);
            FavoriteView = AppSettingViewModel.Instance.Setting.FavoriteViews.FirstOrDefault(view => view.ViewMode == viewMode)?.Clone();
            // The first favourite saved for this view mode decides the start: one with a layout
            // opens as Custom, otherwise as a 1x1 grid.
            UpdateDivision(FavoriteView?.Layout != null ? DIVISION_ENUM.Custom : DIVISION_ENUM.D1X1);
        }

        #region properties
        public VIEW_MODE_ENUM ViewMode { get; }
        public DIVISION_ENUM Division { get; private set; }
        public FavoriteViewModel FavoriteView { get; set; }
        public List<ChannelCell> Cells
        {
            // A new list is built from the panel on each read, so it matches the grid after every
            // UpdateDivision.
            get { return _gridPanel.Controls.OfType<ChannelCell>().ToList(); }
        }
        public Size GridSize
        {
            get { return GetGridSize(Division, FavoriteView?.Layout); }
        }
        /// <summary>
        /// The text the division button shows for a custom layout.
        /// </summary>
        public string DivisionText
        {
            // UpdateDivision gives the view a layout before it switches to Custom, so the layout
            // is read here without a null check.
            get { return Division == DIVISION_ENUM.Custom ? FavoriteView.Layout.ToString() : null; }
        }
        /// <summary>
        /// In full screen the cells hide their toolbar.
        /// </summary>
        public bool IsFullScreenMode
        {
            get { return _isFullScreenMode; }
            set
            {
                _isFullScreenMode = value;
                // Only cells that exist now are updated. UpdateDivision applies the same flag to
                // the cells it creates later.
                Cells.ForEach(cell => cell.IsToolBarVisible = !value);
            }
        }
        #endregion

        /// <summary>
        /// Columns (Width) and rows (Height) of a division; Custom takes the layout's.
        /// </summary>
        public static Size GetGridSize(DIVISION_ENUM division, CustomLayoutModel layout)
        {
            if (division == DIVISION_ENUM.Custom)
            {
                return layout == null ? new Size(1, 1) : new Size(layout.Columns, layout.Rows);
            }
            // Other divisions are square, with the enum value plus one as the side: a value of 2
            // gives a 3x3 grid of 9 cells.
            int count = (int)division + 1;
            return new Size(count, count);
        }

        /// <summary>
        /// Re-lays the cells. Custom without a layout gives the view one of its current grid.
        /// </summary>
        public void UpdateDivision(DIVISION_ENUM division)
        {
            if (division == DIVISION_ENUM.Custom && FavoriteView?.Layout == null)
            {
                // GridSize is read before Division changes, so a 3x3 division becomes a 3-row,
                // 3-column custom layout and the picture stays the same.
                Size current = GridSize;
                FavoriteView = new FavoriteViewModel { ViewMode = ViewMode, Layout = new CustomLayoutModel { Rows = current.Height, Columns = current.Width } };
            }
            Division = division;
            Size size = GridSize;

            // Layout is suspended so the panel lays out once, after all the styles and cells are
            // in place.
            _gridPanel.SuspendLayout();
            // Cells is a copy, so disposing inside the loop is fine. Disposing removes each cell
            // from the panel, and its selection is lost.
            Cells.ForEach(cell => cell.Dispose());
            _gridPanel.ColumnStyles.Clear();
            _gridPanel.RowStyles.Clear();
            _gridPanel.ColumnCount = size.Width;
            _gridPanel.RowCount = size.Height;
            for (int column = 0; column < size.Width; column++)
            {
                _gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / size.Width));
            }
            for (int row = 0; row < size.Height; row++)
            {
                _gridPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / size.Height));
            }
            for (int i = 0; i < size.Width * size.Height; i++)
            {
                var cell = new ChannelCell(StringResources.Find("CAMERA") + " " + (i + 1)) { IsToolBarVisible = !_isFullScreenMode };
                // Cells fill row by row: with 3 columns, index 4 goes to column 1, row 1, and gets
                // the caption number 5.
                _gridPanel.Controls.Add(cell, i % size.Width, i / size.Width);
            }
            _gridPanel.ResumeLayout();
        }

        public void SelectCell(ChannelCell selected)
        {
            // Passing null, or a cell not in the grid, clears every selection.
            Cells.ForEach(cell => cell.IsSelected = cell == selected);
        }

        #region IView
        public void OpenView()
        {
            Visible = true;
        }

        public void CloseView()
        {
            Visible = false;
        }

        /// <summary>
        /// The arrow keys move the selection between the cells.
        /// </summary>
        public void HandleProcessKeyDown(Keys keyData)
        {
            List<ChannelCell> cells = Cells;
            int columns = GridSize.Width;
            // Up and Down move by a whole row, so with 3 columns Down from index 1 selects index
            // 4. Any other key is ignored.
            int step = keyData == Keys.Right ? 1 : keyData == Keys.Left ? -1 : keyData == Keys.Down ? columns : keyData == Keys.Up ? -columns : 0;
            if (step == 0 || cells.Count == 0)
            {
                return;
            }
            int index = cells.FindIndex(cell => cell.IsSelected);
            // With no selection the first cell is chosen. Otherwise the index wraps at both ends:
            // with 9 cells, Up from index 1 gives -2, and (-2 % 9 + 9) % 9 = 7.
            SelectCell(cells[((index < 0 ? 0 : index + step) % cells.Count + cells.Count) % cells.Count]);
        }

        public bool ExitApp()
        {
            return MessageBox.Show(FindForm(), StringResources.Find("CONFIRM_EXIT"), StringResources.Find("INFOMATION"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        #endregion
    }
}
