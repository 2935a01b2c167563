/*
 * Holds the settings for an activation run; unset values fall back to a display name, English and
 * an empty process name.
 */
using ObdeNix.Common.Base;
using ObdeNix.LicenseKey.Core;

namespace ObdeNix.LicenseKey.Activation
{
    public class MyArguments
    {
        /// <summary>
        /// With no initializer, AppType starts as the enum's zero value.
        /// </summary>
        public APP_TYPE_ENUM AppType { get; set; }
        public string AppName { get; set; } = "Kích hoạt ứng dụng";
        public LANGUAGE_ENUM Language { get; set; } = LANGUAGE_ENUM.English;
        public string ProcessName { get; set; } = "";
    }
}
