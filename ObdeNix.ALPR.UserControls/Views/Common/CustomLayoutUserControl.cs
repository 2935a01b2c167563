/*
 * Edits the row and column counts of a custom grid layout in a small dialog. The constructor fills
 * two spinners from the given layout. ShowCustomDialog hosts this control in an InputForm. Only an
 * OK result replaces CustomLayoutModel, with a new object built from the spinners, so the
 * passed-in layout object is never changed.
 */
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Models.Favorite;
using ObdeNix.Common.Internationalization;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Views.Common
{
    /// <summary>
    /// Edits the rows and columns of a custom layout.
    /// </summary>
    public class CustomLayoutUserControl : UserControl
    {
        /// <summary>
        /// Both counts are limited to 1 through 8, so a layout holds at most 64 cells.
        /// </summary>
        const int maxCount = 8;
        private readonly NumericUpDown _rowsUpDown;
        private readonly NumericUpDown _columnsUpDown;

        public CustomLayoutUserControl(CustomLayoutModel layout)
        {
            CustomLayoutModel = layout;
            // Minimum and Maximum are set before Value, as NumericUpDown requires. A Value outside
            // that range, such as Rows 0 or 9, throws ArgumentOutOfRangeException here.
            _rowsUpDown = new NumericUpDown { Minimum = 1, Maximum = maxCount, Value = layout.Rows };
            _columnsUpDown = new NumericUpDown { Minimum = 1, Maximum = maxCount, Value = layout.Columns };
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            table.Controls.Add(new Label { Text = StringResources.Find("ROWS"), AutoSize = true }, 0, 0);
            table.Controls.Add(_rowsUpDown, 1, 0);
            table.Controls.Add(new Label { Text = StringResources.Find("COLUMNS"), AutoSize = true }, 0, 1);
            table.Controls.Add(_columnsUpDown, 1, 1);
            Controls.Add(table);
            AutoSize = true;
        }

        public CustomLayoutModel CustomLayoutModel { get; private set; }

        /// <summary>
        /// OK takes the new rows and columns into CustomLayoutModel; Cancel changes nothing.
        /// </summary>
        public bool ShowCustomDialog()
        {
            using (var form = new InputForm(StringResources.Find("CUSTOM"), this))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            CustomLayoutModel = new CustomLayoutModel { Rows = (int)_rowsUpDown.Value, Columns = (int)_columnsUpDown.Value };
            return true;
        }
    }
}
