/*
 * Holds the client's look in one shared Style instance: colours, font and 16 by 16 icon images.
 * Controls read StyleManager.CurrentStyle when they are built; the navigation buttons, for
 * example, take NavBgColor and NavActiveBgColor from it.
 */
using System.Drawing;

namespace ObdeNix.ALPR.UserControls.Styles
{
    /// <summary>
    /// Colours, font and icons of the client. The icons are blank placeholders.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// Every property is get-only with an initializer, so each value is fixed when the Style is
        /// made.
        /// </summary>
        public string FontFamily { get; } = "Microsoft Sans Serif";
        public float FontSize { get; } = 9f;
        public Color BgColor { get; } = Color.FromArgb(45, 45, 48);
        public Color HeaderBgColor { get; } = Color.FromArgb(30, 30, 30);
        public Color HeaderForeColor { get; } = Color.White;
        public Color LogoForeColor { get; } = Color.Orange;
        public Color HrBgColor { get; } = Color.FromArgb(70, 70, 70);
        public Color NavBgColor { get; } = Color.FromArgb(45, 45, 48);
        public Color NavActiveBgColor { get; } = Color.FromArgb(0, 122, 204);
        public Color ContentBgColor { get; } = Color.Black;
        public Color ContentColor { get; } = Color.White;
        /// <summary>
        /// Each icon is its own bitmap, created with the Style.
        /// </summary>
        public Image LoginUserIcon { get; } = new Bitmap(16, 16);
        public Image MinimizeWindowIcon { get; } = new Bitmap(16, 16);
        public Image NormalWindowIcon { get; } = new Bitmap(16, 16);
        public Image MaximizeWindowIcon { get; } = new Bitmap(16, 16);
        public Image CloseWindowIcon { get; } = new Bitmap(16, 16);
        public Image SearchCameraIcon { get; } = new Bitmap(16, 16);
        public Image EnterFullScreenIcon { get; } = new Bitmap(16, 16);
        public Image ExitFullScreenIcon { get; } = new Bitmap(16, 16);
    }

    public static class StyleManager
    {
        /// <summary>
        /// Created once when StyleManager is first used and shared by every reader.
        /// </summary>
        public static Style CurrentStyle { get; } = new Style();
    }
}
