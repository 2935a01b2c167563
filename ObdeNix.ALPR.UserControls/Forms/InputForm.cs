/*
 * Builds small modal dialogs. The constructor wraps any control above an OK and Cancel pair whose
 * DialogResult closes the form. Ask fills a two-column table of labels and text boxes, shows it
 * through the constructor and returns the typed texts in label order, or null when the dialog is
 * not confirmed. The login and exit-password prompts both go through Ask.
 */
using ObdeNix.Common.Internationalization;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Forms
{
    /// <summary>
    /// A modal dialog that shows a content control above OK and Cancel.
    /// </summary>
    public class InputForm : Form
    {
        public InputForm(string title, Control content)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var okButton = new Button { Text = StringResources.Find("OK"), DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = StringResources.Find("CANCEL"), DialogResult = DialogResult.Cancel };
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow the first control added sits at the right edge, so Cancel
            // ends up right and OK to its left.
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;

            content.Dock = DockStyle.Fill;
            // Added before the bottom panel: docking lays out the last-added control first, so the
            // panel takes its strip at the bottom and the content fills what is left.
            Controls.Add(content);
            Controls.Add(buttonPanel);
        }

        /// <summary>
        /// Asks one text a label, then a password when passwordLabel is given. Null when cancelled.
        /// </summary>
        public static string[] Ask(string title, string[] textLabels, string passwordLabel)
        {
            // A given password label is appended after the text labels, so its box is always last.
            var labels = passwordLabel == null ? textLabels : textLabels.Concat(new[] { passwordLabel }).ToArray();
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            var textBoxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                // Only the last box masks its text, and only when a password label was given.
                textBoxes[i] = new TextBox { Width = 200, UseSystemPasswordChar = passwordLabel != null && i == labels.Length - 1 };
                table.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                table.Controls.Add(textBoxes[i], 1, i);
            }
            using (var form = new InputForm(title, table))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                // ToArray reads the texts inside the using block, before the form and its boxes
                // are disposed; Login's one text label plus a password label give a two-element
                // array.
                return textBoxes.Select(textBox => textBox.Text).ToArray();
            }
        }
    }
}
