using System;
using System.Windows.Forms;
using DSM.Core;
using DSM.Service;

namespace DSM.Console
{
    static class Program
    {
        /// <summary>
        /// Starts as the licensed product starts: the manager creates the licence, the evaluation form
        /// opens when the product is not licensed (Close ends the program), then the main window runs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            sxDSMEventLogManager oEventLogManager = new sxDSMEventLogManager();
            sxDSMManager oManager = new sxDSMManager(oEventLogManager, e_ApplicationType.Console);

            if (!oManager.oProductLicense.ShowEvaluationForm())
            {
                return;
            }

            Application.Run(new frmMain(oManager));
        }
    }
}
