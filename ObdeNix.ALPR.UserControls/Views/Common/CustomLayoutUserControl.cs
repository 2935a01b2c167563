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
        const int maxCount = 8;

        public CustomLayoutUserControl(CustomLayoutModel layout)
        {
            CustomLayoutModel = layout;
            RowsUpDown = new NumericUpDown { Minimum = 1, Maximum = maxCount, Value = layout.Rows };
            ColumnsUpDown = new NumericUpDown { Minimum = 1, Maximum = maxCount, Value = layout.Columns };
            var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(8) };
            table.Controls.Add(new Label { Text = StringResources.Find("ROWS"), AutoSize = true }, 0, 0);
            table.Controls.Add(RowsUpDown, 1, 0);
            table.Controls.Add(new Label { Text = StringResources.Find("COLUMNS"), AutoSize = true }, 0, 1);
            table.Controls.Add(ColumnsUpDown, 1, 1);
            Controls.Add(table);
            Size = new System.Drawing.Size(260, 70);
        }

        public CustomLayoutModel CustomLayoutModel { get; private set; }
        public NumericUpDown RowsUpDown { get; }
        public NumericUpDown ColumnsUpDown { get; }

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
            CustomLayoutModel = new CustomLayoutModel { Rows = (int)RowsUpDown.Value, Columns = (int)ColumnsUpDown.Value };
            return true;
        }
    }
}
