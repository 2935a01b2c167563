/*
 * Plain data for the two setting files. The app setting holds the language, feature flags, record
 * folder, update address and favourite views; the user and security setting holds the exit
 * password, the start-up login rule and the user list. The setting form edits these objects
 * directly in property grids.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Models.Favorite;
using ObdeNix.Common.Base;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObdeNix.ALPR.UserControls.Models.Setting
{
    public class AppSetting
    {
        public LANGUAGE_ENUM Language { get; set; } = LANGUAGE_ENUM.English;
        public bool IsSupportLPR { get; set; } = true;
        public bool IsParking { get; set; }
        public bool IsVMS { get; set; }
        /// <summary>
        /// Playback is offered only when it is set.
        /// </summary>
        public string RecordFolder { get; set; } = "";
        /// <summary>
        /// A plain text file (file:// or http://) holding the newest version; empty: no update check.
        /// </summary>
        public string UpdateAddress { get; set; } = "";
        /// <summary>
        /// Hidden from the property grid, which therefore offers no editor for the list.
        /// </summary>
        [Browsable(false)]
        public List<FavoriteViewModel> FavoriteViews { get; set; } = new List<FavoriteViewModel>();
    }

    public class UserAndSecuritySetting
    {
        public SecuritySetting SecuritySetting { get; set; } = new SecuritySetting();
        public List<UserModel> Users { get; set; } = new List<UserModel>();
    }

    /// <summary>
    /// Lets the property grid expand the nested security setting into its own fields.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SecuritySetting
    {
        public bool ForceLoginWhenStartup { get; set; }
        /// <summary>
        /// Empty: closing asks no password.
        /// </summary>
        public string ExitPassword { get; set; } = "";

        public bool IsForceLoginWhenStartup()
        {
            return ForceLoginWhenStartup;
        }
    }

    public class UserModel
    {
        public string Name { get; set; } = "";
        public string Password { get; set; } = "";
        public List<USER_PERMISSION_ENUM> Permissions { get; set; } = new List<USER_PERMISSION_ENUM>();

        /// <summary>
        /// True when the list holds the permission at least once; duplicates make no difference.
        /// </summary>
        public bool HasPermission(USER_PERMISSION_ENUM permission)
        {
            return Permissions.Contains(permission);
        }

        /// <summary>
        /// The name is what lists and the property grid show for a user.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
