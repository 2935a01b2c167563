/*
 * Keeps the application and user settings as XML files in the program folder, and opens the
 * settings window. A generic base class loads its file in its constructor and saves it on demand.
 * Each concrete setting is a singleton, so its file is first read when Instance is first touched.
 * A missing or unreadable file leaves default values and writes a log line instead of throwing.
 * Saving rewrites the whole file. The user settings add a default account whenever the loaded list
 * is empty.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.ALPR.UserControls.Models.Setting;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ObdeNix.ALPR.UserControls.ViewModels.Setting
{
    /// <summary>
    /// A setting kept as an XML file beside the program; defaults when the file is missing.
    /// </summary>
    public abstract class XmlSettingViewModel<T> where T : new()
    {
        protected XmlSettingViewModel(string fileName)
        {
            FilePath = Path.Combine(Global.AppPath, fileName);
            // Load is virtual and is called from the base constructor, so an override such as the
            // user settings one runs before the derived constructor's own body.
            Load();
        }

        public string FilePath { get; }
        public T Setting { get; private set; }

        public virtual void Load()
        {
            // Defaults are set first, so a missing file or a failed deserialization still leaves a
            // usable Setting.
            Setting = new T();
            try
            {
                if (File.Exists(FilePath))
                {
                    using (Stream stream = File.OpenRead(FilePath))
                    {
                        Setting = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.WriteLog("Cannot read " + FilePath + ": " + ex.Message);
            }
        }

        public void Save()
        {
            // File.Create truncates an existing file. Write errors are not caught here and reach
            // the caller.
            using (Stream stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, Setting);
            }
        }
    }

    public class AppSettingViewModel : XmlSettingViewModel<AppSetting>
    {
        public const string FileName = "AppSetting.xml";
        public static AppSettingViewModel Instance { get; } = new AppSettingViewModel();

        private AppSettingViewModel() : base(FileName)
        {
        }

        public void SaveSettingForce()
        {
            Save();
        }
    }

    public class UserAndSecuritySettingViewModel : XmlSettingViewModel<UserAndSecuritySetting>
    {
        public const string FileName = "UserAndSecuritySetting.xml";
        public static UserAndSecuritySettingViewModel Instance { get; } = new UserAndSecuritySettingViewModel();

        private UserAndSecuritySettingViewModel() : base(FileName)
        {
        }

        /// <summary>
        /// Without users, one user with every permission is added, so someone can always log in.
        /// </summary>
        public override void Load()
        {
            base.Load();
            // This check comes after base.Load, so a missing file and a file with an empty user
            // list both get the account.
            if (Setting.Users.Count == 0)
            {
                var admin = new UserModel { Name = "admin", Password = "admin" };
                admin.Permissions.AddRange(Enum.GetValues(typeof(USER_PERMISSION_ENUM)).Cast<USER_PERMISSION_ENUM>());
                Setting.Users.Add(admin);
            }
        }
    }

    /// <summary>
    /// The modeless settings form over the app and security settings.
    /// </summary>
    public class SettingViewModel
    {
        public static SettingViewModel Instance { get; } = new SettingViewModel();
        private SettingForm _settingForm;

        public void Open()
        {
            // A closed modeless form is disposed, so Open builds a new one rather than showing the
            // old one again.
            if (_settingForm == null || _settingForm.IsDisposed)
            {
                _settingForm = new SettingForm();
            }
            if (_settingForm.Visible)
            {
                _settingForm.Activate();
            }
            else
            {
                _settingForm.Show(Global.mainForm?.FormControl);
            }
        }

        public void UpdateWhenReLogin()
        {
            // Closing disposes the form, so the next Open creates a fresh one.
            _settingForm?.Close();
        }
    }
}
