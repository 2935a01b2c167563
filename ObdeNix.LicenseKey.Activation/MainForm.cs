/*
 * Activates a licence key for the program named on the command line. The constructor reads the
 * arguments, loads the texts for the chosen language and sets the icon; bad arguments show an
 * error and close the form as it loads. A click on the activation button checks that the helper
 * program exists and decrypts the typed key. It then checks the key online unless the key carries
 * the LPR image feature, and requires the key's app type to match the argument. Last, it starts
 * the helper with the key, the reformatted data and the server address as quoted arguments. The
 * language buttons reload the texts and mark the active button.
 */
using ObdeNix.Common.Base;
using ObdeNix.Common.Controllers;
using ObdeNix.Common.Helpers;
using ObdeNix.Common.Internationalization;
using ObdeNix.LicenseKey.Activation.Properties;
using ObdeNix.LicenseKey.Core;
using ObdeNixLicenseKeyCpp;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ObdeNix.LicenseKey.Activation
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Helper program started on activation, named without its extension; StartProcess adds
        /// ".exe" and looks for it in this program's folder.
        /// </summary>
        const string obdenixLicenseKeyRegeditAppName = "ObdeNix.LicenseKey.Regedit";
        /// <summary>
        /// Fallback that GetLicenseApiUrl uses when the CheckLicenseUrl setting is blank.
        /// </summary>
        const string defaultCheckLicenseUrl = "https://license-api.example:19178/api/license-key/check";
        /// <summary>
        /// Fallback for the activation address passed to the helper when the ActivationLicenseUrl
        /// setting is blank.
        /// </summary>
        const string defaultActivationLicenseUrl = "https://license-api.example:19178/api/license-key/activation";

        /// <summary>
        /// Null until SetActiveLanguage first runs; it then holds the Vietnamese button's starting
        /// colour, so later calls can reset all three buttons to it.
        /// </summary>
        Color? _defaultButtonBgColor = null;

        /// <summary>
        /// Filled by InitializeAll; it stays null when parsing throws, and the form then closes as
        /// it loads.
        /// </summary>
        MyArguments myArguments;
        public MainForm(string[] args)
        {
            InitializeComponent();
            InitializeAll(args);
        }

        private void InitializeAll(string[] args)
        {
            // A failure in parsing, loading texts or setting the icon lands in the catch, so the
            // form shows the message and closes instead of running with bad arguments.
            try
            {
                myArguments = ParseArguments(args);

                ApplyLanguage(myArguments.Language);

                SetAppIcon(myArguments.AppType);
            } 
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                // The close waits for the Load event, which fires once Application.Run shows the
                // form.
                Load += MainForm_ExitLoad;
            }
        }

        private void ApplyLanguage(LANGUAGE_ENUM lang)
        {
            // Loads the ActivationLang file for the language; if the file is missing, every Find
            // returns its key.
            StringResources.SetLanguage(lang, "ActivationLang");

            // Texts come first, then the button colours, which read the StringResources.CurLang
            // value just set.
            SetControlLanguageText();

            SetActiveLanguage();
        }

        private void SetAppIcon(APP_TYPE_ENUM appType)
        {
            // Only the AlprOffline type swaps the icon; other types keep the form's current icon.
            if (appType == APP_TYPE_ENUM.AlprOffline)
            {
                Icon = Resources.alpr_icon;
            }
        }


        private void SetControlLanguageText()
        {
            // The title is the -name argument as given, not a translated text.
            Text = myArguments.AppName;
            titleLabel.Text = StringResources.Find("DESC_1");
            descLabel.Text = StringResources.Find("DESC_2");
            activationButton.Text = StringResources.Find("ACTIVATION_BUTTON");
            closeButton.Text = StringResources.Find("CLOSE_BUTTON");
        }

        private void SetActiveLanguage()
        {
            // The colour is captured once, before any button is recoloured, so a second call
            // doesn't read the highlight back as the default.
            if(_defaultButtonBgColor == null)
            {
                _defaultButtonBgColor = viButton.BackColor;
            }

            // Set default
            viButton.BackColor = _defaultButtonBgColor.Value;
            enButton.BackColor = _defaultButtonBgColor.Value;
            jaButton.BackColor = _defaultButtonBgColor.Value;

            // Set active
            if (StringResources.CurLang == LANGUAGE_ENUM.Vietnam)
            {
                // The active language's button takes its own hover colour as the highlight.
                viButton.BackColor = viButton.FlatAppearance.MouseOverBackColor;
            } 
            else if(StringResources.CurLang == LANGUAGE_ENUM.English)
            {
                enButton.BackColor = enButton.FlatAppearance.MouseOverBackColor;
            } 
            else if(StringResources.CurLang == LANGUAGE_ENUM.Japan)
            {
                jaButton.BackColor = jaButton.FlatAppearance.MouseOverBackColor;
            }
        }

        private void MainForm_ExitLoad(object sender, EventArgs e)
        {
            Close();
        }

        private MyArguments ParseArguments(string[] args)
        {
            // Fewer than two arguments can't hold a flag and its value; the exception reaches
            // InitializeAll, which shows it and closes the form.
            if(args == null || args.Length < 2)
            {
                throw new Exception("Vui lòng truyền app type vào arguments: ObdeNix Activation.exe -type [app type]");
            }

            MyArguments results = new MyArguments();
            for (int i = 0; i < args.Length; i++)
            {
                // Flags match after trimming and lowering, so "-TYPE" and " -type" both count;
                // values keep their case.
                string value = args[i].Trim().ToLower();
                if (value == "--app-type" || value == "-type")
                {
                    // A flag in last place has no value, and parsing stops there.
                    if (i + 1 == args.Length)
                    {
                        break;
                    }

                    // A non-number throws FormatException, and InitializeAll then closes the form;
                    // the cast takes any number, and the click handler compares the key's app type
                    // with it.
                    results.AppType = (APP_TYPE_ENUM)int.Parse(args[i + 1].Trim());
                    i++;
                }

                // After a -type pair, value still holds "-type", so this chain matches nothing and
                // the loop moves on.
                if (value == "--app-name" || value == "-name")
                {
                    if (i + 1 == args.Length)
                    {
                        break;
                    }

                    results.AppName = args[i + 1].Trim();
                    i++;
                }
                else if (value == "--language" || value == "-lang")
                {
                    if (i + 1 == args.Length)
                    {
                        break;
                    }

                    // 0 is Vietnam, 1 English and 2 Japan, as in LANGUAGE_ENUM.
                    results.Language = (LANGUAGE_ENUM)int.Parse(args[i + 1].Trim());
                    i++;
                }
                else if (value == "--process-name")
                {
                    if (i + 1 == args.Length)
                    {
                        break;
                    }

                    // Passed on to the helper as --main-process-name.
                    results.ProcessName = args[i + 1].Trim();
                    i++;
                }
            }

            return results;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void activationButton_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are removed before every check, and this trimmed key is what the
            // helper receives.
            String licenseKey = licenseKeyTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(licenseKey))
            {
                MessageBox.Show(StringResources.Find("PLEASE_ENTER_KEY"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            string currentAppPath = AppDomain.CurrentDomain.BaseDirectory;
            // The helper is checked before decoding, so a missing helper is reported before any
            // network call.
            string regeditAppPath = Path.Combine(currentAppPath, "ObdeNix.LicenseKey.Regedit.exe");
            if (!File.Exists(regeditAppPath))
            {
                MessageBox.Show(StringResources.Find("NOT_FOUND_REGEDIT_APP"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // When ParseLicenseKey returns null, it has already shown its message.
            string decryptedLicenseKeyString = ParseLicenseKey(licenseKey);
            if(decryptedLicenseKeyString == null)
            {
                return;
            }

            // The decrypted text becomes the structured info that the feature and app type checks
            // below read.
            RegeditLicenseKeyInfo result = new LicenseKeyCore().ConvertLicenseKeyInfoToRegeditLicenseKeyInfo(decryptedLicenseKeyString);

            // Keys with the LPR_IMAGE feature skip the online check, and the helper gets "n"
            // instead of an activation address.
            bool isALPRFeature = result.LicenseKeyInfo.HasALPRFeatureSupport(ALPR_FEATURE_SUPPORT_ENUM.LPR_IMAGE);
            // Kiểm tra key hợp lệ khi không phải ALPR
            if (isALPRFeature == false)
            {
                // Kiểm tra license còn hạn không qua API
                if (CheckLicenseKey(licenseKey) == false)
                {
                    MessageBox.Show(StringResources.Find("NOT_FOUND_KEY"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // Kiểm tra app type
            if (result.LicenseKeyInfo.AppType != myArguments.AppType)
            {
                MessageBox.Show(StringResources.Find("NOT_FOUND_KEY"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Convert string format parse từ mã key sang string format sẽ lưu vào regedit
            decryptedLicenseKeyString = new LicenseKeyCore().ConvertRegeditLicenseInfoToStringFormat(result);

            // Mở tiến trình regedit
            string arguments = string.Format("--app-name \"{0}\" --license-key \"{1}\" --data \"{2}\" --activation-api \"{3}\" --language {4} --main-process-name \"{5}\" --process-name \"{6}\"",
                myArguments.AppType.ToString(),
                EscapeArgument(licenseKey),
                EscapeArgument(decryptedLicenseKeyString),
                isALPRFeature ? "n" : GetLicenseApiUrl(Settings.Default.ActivationLicenseUrl, defaultActivationLicenseUrl),
                (int)StringResources.CurLang,                
                EscapeArgument(myArguments.ProcessName),
                ProcessHelper.GetCurrentProcessName());
            // The arguments are the app type name, the key and data escaped for quotes, the
            // activation address or "n", the language number, the caller's process name and this
            // process's name.
            ProcessHelper.StartProcess(obdenixLicenseKeyRegeditAppName, currentAppPath, arguments, true, true, true);
        }

        /// <summary>
        /// Escapes a value for placement between double quotes on a Windows command line.
        /// Backslashes before a quote are doubled plus one, and trailing backslashes are doubled so
        /// the closing quote stays a delimiter; other backslashes are kept. Example: a\"b becomes
        /// a\\\"b, and C:\dir\ becomes C:\dir\\.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null or empty is returned as is; string.Format then writes nothing between the
            // quotes.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            StringBuilder builder = new StringBuilder();
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                builder.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                builder.Append(ch);
            }
            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }

        /// <summary>
        /// Returns the decrypted key text, or null after showing the invalid-key message. The
        /// segment picked by the key's first character and the last segment give the second half of
        /// the decryption key. The other segments are joined back, read as hex, and their bytes as
        /// UTF-8 form the encrypted text.
        /// </summary>
        private string ParseLicenseKey(string licenseKey)
        {
            // Kiểm tra key hợp lệ (có truyền vào đúng kết quả key ngẫu nhiên tương đương với index)
            string privateKeySecond = GetRandomPrivateKey(licenseKey, out int index);
            if(privateKeySecond == null)
            {
                MessageBox.Show(StringResources.Find("LICENSE_KEY_INVALID"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }

            string privateKeyFirst = new Const().GetDefaultLicensePrivateKey().ToUpper();
            string key = privateKeyFirst + privateKeySecond;
            string[] spliteds = licenseKey.Split('-');
            licenseKey = string.Empty;
            // The loop bound leaves out the last segment and the continue drops the one at index;
            // for example, five segments with index 2 keep segments 0, 1 and 3.
            for (int i = 0; i < spliteds.Length - 1; i++)
            {
                if (i == index)
                {
                    continue;
                }
                licenseKey += spliteds[i] + "-";
            }
            // Cuts the trailing dash left by the loop.
            licenseKey = licenseKey.Substring(0, licenseKey.Length - 1);
            byte[] hexBytes;
            try
            {
                hexBytes = ConvertHexToBytes(licenseKey);
            }
            catch (FormatException)
            {
                MessageBox.Show(StringResources.Find("LICENSE_KEY_INVALID"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }
            // The hex bytes become text before decryption, since the encrypted text itself is
            // carried in the hex.
            licenseKey = Encoding.UTF8.GetString(hexBytes);
            licenseKey = Crypt.Decrypt(licenseKey, key);
            // A null from Decrypt means the key doesn't decrypt, and it is reported as invalid.
            if(licenseKey == null)
            {
                MessageBox.Show(StringResources.Find("LICENSE_KEY_INVALID"), StringResources.Find("INFOMATION"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }
            return licenseKey;
        }

        /// <summary>
        /// Dashes are removed first. Each pair of hex digits becomes one byte and an odd final
        /// digit is ignored, so "4A-0" gives the single byte 0x4A. A non-hex digit throws
        /// FormatException, which the caller reports.
        /// </summary>
        private byte[] ConvertHexToBytes(string hex)
        {
            hex = hex.Replace("-", "");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Builds the second half of the decryption key from the segment at index and the last
        /// segment. A missing segment or character throws inside the try and gives null.
        /// </summary>
        private string GetRandomPrivateKey(string licenseKey, out int index)
        {
            index = GetAppendIndex(licenseKey[0].ToString());
            try
            {
                string[] spliteds = licenseKey.Split('-');
                string privateKeySecond = spliteds[index];
                string privateKeyThird = spliteds[spliteds.Length - 1];

                // Parse ngược key 2
                string[] reverseIndex = new string[] { "1", "5", "3", "6", "8", "0", "2", "9", "7" };
                // Only the first character is mapped: its position in the array replaces it, so
                // "5", at position 1, becomes "1"; a character not in the array stays.
                string firstChar = privateKeySecond[0].ToString();
                for (int i = 0; i < reverseIndex.Length; i++)
                {
                    if (firstChar.Equals(reverseIndex[i]))
                    {
                        firstChar = i.ToString();
                        break;
                    }
                }

                privateKeySecond = firstChar + privateKeySecond.Substring(1);

                // Parse ngược key 3
                string[] reverseCharIndex = new string[] { "E", "C", "A", "B", "F", "D", "H", "J", "K" };
                // The last segment's second character is mapped the same way and placed before
                // that segment's first character, which gives two characters.
                string fourthChar = privateKeyThird[1].ToString();
                for (int i = 0; i < reverseCharIndex.Length; i++)
                {
                    if (fourthChar.Equals(reverseCharIndex[i]))
                    {
                        fourthChar = i.ToString();
                        break;
                    }
                }

                privateKeyThird = fourthChar + privateKeyThird.Substring(0, 1);

                return privateKeySecond + privateKeyThird;
            }
            catch 
            { 
                return null; 
            }
        }

        /// <summary>
        /// Maps the key's first character to a segment index: digits 1 to 8 give themselves, 0
        /// gives 1, 9 gives 6, "A" gives 5, "B" gives 1, and any other character gives 3.
        /// </summary>
        private int GetAppendIndex(string character)
        {
            int res = 3;
            try
            {
                res = int.Parse(character);
            }
            catch
            {
                if (character.Equals("A"))
                {
                    return 5;
                }
                else if (character.Equals("B"))
                {
                    return 1;
                }
                return res;
            }

            if (res == 0)
            {
                return 1;
            } 
            else if (res > 8)
            {
                return 6;
            }
            return res;
        }

        /// <summary>
        /// True only when the server answers SUCCESS; the key is sent as a licenseKey field with a
        /// 10 second timeout.
        /// </summary>
        private bool CheckLicenseKey(string licenseKey)
        {
            HttpRequestResult result = HttpController.SendPostRequest(GetLicenseApiUrl(Settings.Default.CheckLicenseUrl, defaultCheckLicenseUrl), new { licenseKey = licenseKey }, 
                                                            httpMethod: null,
                                                            requestTimeout: 10000,
                                                            ignoreCheckCTL: false,
                                                            authToken: null,
                                                            contentType: null,
                                                            includeResApiUrl: false,
                                                            authType: HTTP_AUTH_TYPE.AUTH_TYPE_1,
                                                            isValidatedMasterData: true);
            return result.Result == RESULT_ENUM.SUCCESS;
        }

        /// <summary>
        /// The licence server's address from the settings (App.config), else the default one.
        /// </summary>
        private static string GetLicenseApiUrl(string settingUrl, string defaultUrl)
        {
            // A blank or whitespace-only setting counts as unset.
            return string.IsNullOrWhiteSpace(settingUrl) ? defaultUrl : settingUrl;
        }

        private void enButton_Click(object sender, EventArgs e)
        {
            // The language buttons reapply texts and highlight in place; the chosen language also
            // goes to the helper as --language.
            ApplyLanguage(LANGUAGE_ENUM.English);
        }

        private void viButton_Click(object sender, EventArgs e)
        {
            ApplyLanguage(LANGUAGE_ENUM.Vietnam);
        }

        private void jaButton_Click(object sender, EventArgs e)
        {
            ApplyLanguage(LANGUAGE_ENUM.Japan);
        }
    }
}
