using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.CustomControls.FormControls;
using ObdeNix.ALPR.UserControls.Styles;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.Forms
{
    /// <summary>
    /// A small modeless picker at the given point; a click on a division calls back with it and
    /// closes the picker. The last two arguments are kept for the caller; no code shows their use.
    /// </summary>
    public class DivisionBoxForm : Form
    {
        public DivisionBoxForm(Point location, DIVISION_ENUM division, Action<DIVISION_ENUM> divisionChanged, object tag, bool flag)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = location;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = StyleManager.CurrentStyle.NavBgColor;

            var panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(3) };
            foreach (DIVISION_ENUM item in Enum.GetValues(typeof(DIVISION_ENUM)))
            {
                var button = new DivisionButton { Division = item, IsShowText = true, Size = new Size(50, 33) };
                button.BackColor = item == division ? StyleManager.CurrentStyle.NavActiveBgColor : Color.FromArgb(100, 100, 100);
                button.Click += (sender, e) =>
                {
                    Close();
                    divisionChanged(item);
                };
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
            Deactivate += (sender, e) => Close();
        }
    }
}
