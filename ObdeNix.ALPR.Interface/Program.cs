using System;
using System.Windows.Forms;

namespace ObdeNix.ALPR.Interface
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new MainForm(args));
            }
            catch (ObjectDisposedException)
            {
                // Under Mono a form that closes itself while it loads throws here; it has closed.
            }
        }
    }
}
