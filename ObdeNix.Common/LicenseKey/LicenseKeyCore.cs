/*
 * Models licence contents, an app type and a list of supported features, and converts them to and
 * from a line of enum numbers. For valid input, formatting and parsing reverse each other, so a
 * stored line reads back into the same info.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObdeNix.LicenseKey.Core
{
    public enum APP_TYPE_ENUM
    {
        ALPR = 0,
        AlprOffline = 1
    }

    public enum ALPR_FEATURE_SUPPORT_ENUM
    {
        LPR_IMAGE
    }

    public class LicenseKeyInfo
    {
        public APP_TYPE_ENUM AppType { get; set; }
        public List<ALPR_FEATURE_SUPPORT_ENUM> Features { get; set; } = new List<ALPR_FEATURE_SUPPORT_ENUM>();

        public bool HasALPRFeatureSupport(ALPR_FEATURE_SUPPORT_ENUM feature)
        {
            return Features.Contains(feature);
        }
    }

    public class RegeditLicenseKeyInfo
    {
        public LicenseKeyInfo LicenseKeyInfo { get; set; } = new LicenseKeyInfo();
    }

    /// <summary>
    /// A decrypted key and what the registry keeps share one plain form: "[app type]|[feature],[feature]".
    /// </summary>
    public class LicenseKeyCore
    {
        const char separator = '|';

        public RegeditLicenseKeyInfo ConvertLicenseKeyInfoToRegeditLicenseKeyInfo(string licenseKeyText)
        {
            string[] parts = licenseKeyText.Split(separator);
            // int.Parse throws on text that is not a number. Numbers are cast without a range
            // check, so "7" gives APP_TYPE_ENUM value 7.
            var info = new LicenseKeyInfo { AppType = (APP_TYPE_ENUM)int.Parse(parts[0]) };
            if (parts.Length > 1)
            {
                // Empty entries are skipped, so "0|" gives no features and "0|0,,0" adds LPR_IMAGE
                // twice.
                foreach (string feature in parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    info.Features.Add((ALPR_FEATURE_SUPPORT_ENUM)int.Parse(feature));
                }
            }
            return new RegeditLicenseKeyInfo { LicenseKeyInfo = info };
        }

        public string ConvertRegeditLicenseInfoToStringFormat(RegeditLicenseKeyInfo info)
        {
            // A licence without features formats as "1|", which parses back with an empty list.
            return (int)info.LicenseKeyInfo.AppType + separator.ToString() + string.Join(",", info.LicenseKeyInfo.Features.Select(f => (int)f));
        }
    }
}
