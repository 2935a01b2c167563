/*
 * A centred window whose detail list view fills it and stays reachable through ListView;
 * Global.ShowDebugForm uses it for the day's log.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Forms
{
    /// <summary>
    /// A modeless, read-only list with one column a field.
    /// </summary>
    public class ListForm : Form
    {
        public ListForm(string title, string[] columns, IEnumerable<string[]> rows)
        {
            Text = title;
            Size = new Size(640, 400);
            StartPosition = FormStartPosition.CenterScreen;
            ListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (string column in columns)
            {
                // The 600 pixels are split evenly, so three columns get 200 each; with no columns
                // the loop, and its division, never runs.
                ListView.Columns.Add(column, 600 / columns.Length);
            }
            // Each row array becomes one item, filling the columns from the first string on.
            ListView.Items.AddRange(rows.Select(row => new ListViewItem(row)).ToArray());
            Controls.Add(ListView);
        }

        public ListView ListView { get; }
    }
}
