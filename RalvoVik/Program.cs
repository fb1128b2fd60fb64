using System;
using System.Windows.Forms;
using SysStartUpHelper;

namespace RalvoVik
{
    static class Program
    {
        /// <summary>
        /// Entry point: splash screen, licence check (no key means the demo version), main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            log4net.Config.XmlConfigurator.Configure();

            // The splash fades in and out and closes itself.
            using (View.Splash_Screen splash = new View.Splash_Screen())
            {
                splash.ShowDialog();
            }

            bool isDemo = !StartUpHelper.IsActivated(Application.StartupPath + "\\CustomerDetails.pcf");
            Application.Run(new MainForm(isDemo));
        }
    }
}
