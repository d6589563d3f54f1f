using System;
using System.Windows.Forms;

namespace visualNtopLauncher
{
    static class Program
    {
        // Starts ntop with the launcher's own arguments, shows its output in the main window and
        // the splash above that window.
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            Launcher launcher = new Launcher(new Console_redirector("ntop", String.Join(" ", args)));
            launcher.Shown += new EventHandler(launcher_Shown);
            Application.Run(launcher);
        }

        // Shown after the main window, so the splash lies above it.
        private static void launcher_Shown(object sender, EventArgs e)
        {
            Splash splash = new Splash();
            splash.FormClosed += delegate { splash.StopTimers(); };
            splash.Show();
            splash.StartShutdown();
        }
    }
}
