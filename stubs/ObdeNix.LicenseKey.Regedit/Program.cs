// Stand-in for ObdeNix.LicenseKey.Regedit.exe, the maker's licence-storing program. It takes the
// arguments that the activation window passes and stores --license-key and --data under
// HKCU\Software\ObdeNix\LicenseKey\[--app-name]. Nothing else.
using Microsoft.Win32;
using System.Collections.Generic;

namespace ObdeNix.LicenseKey.Regedit
{
    static class Program
    {
        static void Main(string[] args)
        {
            var values = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                values[args[i]] = args[i + 1];
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ObdeNix\LicenseKey\" + values["--app-name"]))
            {
                key.SetValue("LicenseKey", values["--license-key"]);
                key.SetValue("Data", values["--data"]);
            }
        }
    }
}
