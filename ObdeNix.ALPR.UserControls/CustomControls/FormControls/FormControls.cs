/*
 * Buttons for the header and navigation bar, none of which draws a focus rectangle. A navigation
 * item repaints its background whenever its active flag is set. A division button rebuilds its
 * text whenever its division, custom text or show flag changes. An icon-and-text button docks at
 * the right and leaves room for its icon. Colours come from StyleManager.CurrentStyle.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Styles;
using ObdeNix.ALPR.UserControls.Views.Common;
using ObdeNix.Common.Internationalization;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.CustomControls.FormControls
{
    /// <summary>
    /// A Button that draws no focus rectangle.
    /// </summary>
    public class NoFocusCueButton : Button
    {
        protected override bool ShowFocusCues
        {
            get { return false; }
        }
    }

    /// <summary>
    /// An item of the navigation bar; the active one is highlighted.
    /// </summary>
    public class NavItemButton : NoFocusCueButton
    {
        private bool _actived;

        public NavItemButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ForeColor = StyleManager.CurrentStyle.HeaderForeColor;
        }

        public string Content
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool Actived
        {
            get { return _actived; }
            set
            {
                // Each assignment resets the background from the style, so the highlight matches
                // the flag after every set.
                _actived = value;
                BackColor = value ? StyleManager.CurrentStyle.NavActiveBgColor : StyleManager.CurrentStyle.NavBgColor;
            }
        }
    }

    /// <summary>
    /// Shows a grid division, as "2x2", or the custom layout's text.
    /// </summary>
    public class DivisionButton : NoFocusCueButton
    {
        private DIVISION_ENUM _division;
        private string _divisionText;
        private bool _isShowText;

        public DivisionButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 2;
            // BorderColor's initializer runs before this constructor body, so the pen already
            // exists here.
            FlatAppearance.BorderColor = BorderColor.Color;
            ForeColor = Color.White;
            // Keeps the inherited font family and only shrinks the size to 7 points.
            Font = new Font(Font.FontFamily, 7f);
        }

        public Pen BorderColor { get; } = new Pen(Color.FromArgb(150, 150, 150));

        public DIVISION_ENUM Division
        {
            get { return _division; }
            // Each of the three setters calls UpdateText, so the shown text is right whatever
            // order they are set in.
            set { _division = value; UpdateText(); }
        }

        public string DivisionText
        {
            get { return _divisionText; }
            set { _divisionText = value; UpdateText(); }
        }

        public bool IsShowText
        {
            get { return _isShowText; }
            set { _isShowText = value; UpdateText(); }
        }

        private void UpdateText()
        {
            Size size = ViewUserControl.GetGridSize(_division, null);
            // A non-null DivisionText wins; otherwise Custom shows the localised CUSTOM text and
            // other divisions show the grid size as height then width, so a size 2 high and 3 wide
            // reads 2x3.
            string text = _divisionText ?? (_division == DIVISION_ENUM.Custom ? StringResources.Find("CUSTOM") : size.Height + "x" + size.Width);
            // With IsShowText false the button stays blank but keeps its division.
            Text = _isShowText ? text : "";
        }
    }

    /// <summary>
    /// A header button with its icon left of its text; it docks itself at the right of the header.
    /// </summary>
    public class IconTextButton : NoFocusCueButton
    {
        public IconTextButton()
        {
            Dock = DockStyle.Right;
            AutoSize = true;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            // The background image is drawn unscaled at the top left, and the left padding of 18
            // keeps the text clear of it.
            BackgroundImageLayout = ImageLayout.None;
            Padding = new Padding(18, 0, 4, 0);
        }
    }
}
