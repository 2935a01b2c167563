/*
 * Keeps the logged-in user for the session and runs the login prompt against the users of the user
 * and security setting; until a login succeeds, the first stored user stands in as the current
 * user.
 */
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Models.Setting;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using ObdeNix.Common.Internationalization;
using System.Linq;
using System.Windows.Forms;

namespace ObdeNix.ALPR.UserControls.ViewModels.Common
{
    public class LoginViewModel
    {
        public static LoginViewModel Instance { get; } = new LoginViewModel();
        private UserModel _currentUserLogin;

        /// <summary>
        /// The first user until someone logs in.
        /// </summary>
        public UserModel CurrentUserLogin
        {
            // Needs at least one stored user while nobody has logged in; the first user is read
            // fresh on each call.
            get { return _currentUserLogin ?? UserAndSecuritySettingViewModel.Instance.Setting.Users[0]; }
        }

        public UserModel FindUser(string name, string password)
        {
            // Name and password compare exactly and case-sensitively; with duplicates the first
            // match wins, and no match gives null.
            return UserAndSecuritySettingViewModel.Instance.Setting.Users.FirstOrDefault(user => user.Name == name && user.Password == password);
        }

        /// <summary>
        /// Asks until a user and password match (true) or the user cancels (false).
        /// </summary>
        public bool Login()
        {
            while (true)
            {
                // One text field for the name and a masked one for the password, so values[0] is
                // the name and values[1] the password.
                string[] values = InputForm.Ask(StringResources.Find("LOGIN"), new[] { StringResources.Find("USER_NAME") }, StringResources.Find("PASSWORD"));
                if (values == null)
                {
                    return false;
                }
                UserModel user = FindUser(values[0], values[1]);
                if (user != null)
                {
                    _currentUserLogin = user;
                    return true;
                }
                // After a failed attempt the loop opens a new dialog with empty fields; only
                // Cancel or a match ends it.
                MessageBox.Show(StringResources.Find("LOGIN_FAILED"), StringResources.Find("INFOMATION"));
            }
        }
    }
}
