/*
 * Starts the client without a licence and expects it to launch the activation window with app type
 * 0, the client's name and language 1, and then close without a message. A value is then written
 * through the registry helper program, and the client must refuse it again. The registry key is
 * deleted before and after, so runs do not affect each other.
 */
using Microsoft.Win32;
using ObdeNix.ALPR.Interface;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeNix.Tests
{
    public class ClientStartTests
    {
        const string licenseKeyPath = @"Software\ObdeNix\LicenseKey\ALPR";

        static void RunClient()
        {
            // No message boxes are expected during a client run.
            Assert.Empty(Ui.RunProgram(typeof(MainForm), new string[0]));
        }

        [Fact]
        public void WithoutAValidLicenceTheClientStartsTheActivationWindowAndCloses()
        {
            Ui.Run(() =>
            {
                Client.ResetSettings();
                Registry.CurrentUser.DeleteSubKeyTree(licenseKeyPath, false);
                RunClient();
                Assert.Contains("ObdeNix.LicenseKey.Activation.exe -type 0 -name ObdeNix ALPR Client -lang 1 --process-name ",
                    Assert.Single(Client.TakeActivationWindows()));

                // A value stored where the Regedit stand-in writes it is still refused by the licence library.
                Process.Start(Path.Combine(Client.Bin, "ObdeNix.LicenseKey.Regedit.exe"), "--app-name ALPR --license-key K --data 0|0").WaitForExit();
                Assert.Equal("0|0", Registry.CurrentUser.OpenSubKey(licenseKeyPath).GetValue("Data"));
                RunClient();
                Assert.Single(Client.TakeActivationWindows());
                Registry.CurrentUser.DeleteSubKeyTree(licenseKeyPath, false);
            });
        }
    }
}
