/*
 * Shows two property grids side by side, bound to the live app setting and user and security
 * setting objects, so edits change those objects at once. The Save button then writes both through
 * their view models and confirms with a message box.
 */
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.Common.Internationalization;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Forms
{
    /// <summary>
    /// Edits the app setting and the user and security setting; Save writes both files.
    /// </summary>
    public class SettingForm : Form
    {
        public SettingForm()
        {
            Text = StringResources.Find("SETTING");
            Size = new Size(800, 500);
            StartPosition = FormStartPosition.CenterScreen;

            var split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = AppSettingViewModel.Instance.Setting });
            split.Panel2.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = UserAndSecuritySettingViewModel.Instance.Setting });
            SaveButton = new Button { Text = StringResources.Find("SAVE"), Dock = DockStyle.Bottom };
            SaveButton.Click += (sender, e) => Save();
            Controls.Add(split);
            Controls.Add(SaveButton);
            // Halved on Load, when the docked container has its real width.
            Load += (sender, e) => split.SplitterDistance = split.Width / 2;
        }

        public Button SaveButton { get; }

        private void Save()
        {
            // Both writes run before the confirmation, so the message appears only when neither
            // throws.
            AppSettingViewModel.Instance.SaveSettingForce();
            UserAndSecuritySettingViewModel.Instance.Save();
            MessageBox.Show(this, StringResources.Find("SAVED"), StringResources.Find("INFOMATION"));
        }
    }
}
