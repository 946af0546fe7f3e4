using System;
using System.Windows.Forms;
using DSM.Wizard.DLL;

namespace DSM.Wizard
{
    static class Program
    {
        /// <summary>
        /// Runs the configuration wizard; with /installer it opens in installer mode, on the domains
        /// page with the stored connection.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool bInstaller = args.Length > 0 && String.Equals(args[0], "/installer", StringComparison.OrdinalIgnoreCase);
            Application.Run(new frmSidMonitor(bInstaller));
        }
    }
}
