/*
 * UI tests for the activation window. Each test runs inside the UI helper, builds MainForm from
 * command-line arguments, and drives its private controls by field name. They cover a missing or
 * non-numeric app type, switching between the Vietnamese, English and Japanese texts, the three
 * refusals of the Activate button, and closing. The message texts that the helpers return are
 * compared with the expected lists.
 */
using ObdeNix.LicenseKey.Activation;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeNix.Tests
{
    public class ActivationWindowTests
    {
        /// <summary>
        /// App type 1, display name "ALPR Offline" and language 1, which the LANGUAGE_ENUM maps to
        /// English.
        /// </summary>
        static readonly string[] args = { "-type", "1", "-name", "ALPR Offline", "-lang", "1" };

        /// <summary>
        /// Reads a private control by its field name, so renaming a field in the form breaks these
        /// tests.
        /// </summary>
        static string Text(MainForm form, string control) => Ui.Field<Control>(form, control).Text;

        [Fact]
        public void WithoutAnAppTypeTheMessageIsShownAndTheWindowCloses()
        {
            Ui.Run(() =>
            {
                // A missing type value and a non-numeric one must each give exactly one message.
                foreach (var programArgs in new[] { new[] { "-type" }, new[] { "-type", "x", "-lang", "1" } })
                {
                    Assert.Single(Ui.RunProgram(typeof(MainForm), programArgs, Dialogs.Cancel));
                }
            });
        }

        [Fact]
        public void LanguageButtonsSwitchEveryTextAndMarkTheActiveOne()
        {
            Ui.Run(() =>
            {
                using (var form = new MainForm(args))
                {
                    form.Show();
                    Assert.Equal("ALPR Offline", form.Text);
                    Assert.Equal(16, form.Icon.Width);
                    Assert.Equal("Activate", Text(form, "activationButton"));
                    // LightGray marks the active language button, and clicking another must move
                    // the mark away from English.
                    Assert.Equal(Color.LightGray, Ui.Field<Button>(form, "enButton").BackColor);

                    Ui.Field<Button>(form, "viButton").PerformClick();
                    Assert.Equal("Nhập mã kích hoạt để sử dụng phần mềm", Text(form, "titleLabel"));
                    Assert.Equal("Đóng", Text(form, "closeButton"));
                    Assert.Equal(Color.LightGray, Ui.Field<Button>(form, "viButton").BackColor);
                    Assert.NotEqual(Color.LightGray, Ui.Field<Button>(form, "enButton").BackColor);

                    Ui.Field<Button>(form, "jaButton").PerformClick();
                    Assert.Equal("アクティベート", Text(form, "activationButton"));
                    // The title stays the -name argument in every language.
                    Assert.Equal("ALPR Offline", form.Text);
                }
            });
        }

        [Fact]
        public void ActivateRefusesAnEmptyBoxAMissingRegeditProgramAndEveryKey()
        {
            Ui.Run(() =>
            {
                using (var form = new MainForm(args))
                {
                    form.Show();
                    var activate = Ui.Field<Button>(form, "activationButton");
                    var keyBox = Ui.Field<TextBox>(form, "licenseKeyTextBox");
                    Assert.Equal(new[] { "Please enter the activation key" }, Dialogs.Answer(activate.PerformClick, Dialogs.Cancel));

                    // A key that passes the window's own parsing and reaches the licence library.
                    keyBox.Text = "2A-4142-1234-4344-X1";
                    string regedit = Path.Combine(Client.Bin, "ObdeNix.LicenseKey.Regedit.exe");
                    // Renaming the helper program reaches the not-found message. The finally block
                    // restores it so the next click and later tests find it again.
                    File.Move(regedit, regedit + ".away");
                    try
                    {
                        Assert.Equal(new[] { "ObdeNix.LicenseKey.Regedit.exe was not found" }, Dialogs.Answer(activate.PerformClick, Dialogs.Cancel));
                    }
                    finally
                    {
                        File.Move(regedit + ".away", regedit);
                    }
                    // With the program back, the same key fails in the licence library.
                    Assert.Equal(new[] { "The activation key is invalid" }, Dialogs.Answer(activate.PerformClick, Dialogs.Cancel));
                }
            });
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            Ui.Run(() =>
            {
                // Not wrapped in using, since the close button must dispose the form by itself.
                var form = new MainForm(args);
                form.Show();
                Ui.Field<Button>(form, "closeButton").PerformClick();
                Assert.True(form.IsDisposed);
            });
        }
    }
}
