/*
 * Gives each product a fixed integer code, so casts and stored values depend on these numbers
 * rather than on declaration order.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace FendaZa
{
    public enum e_CalnoRixProducts
    {
        SetSignature_Support_Single = 1100001,
        SetSignature_Support_6Month = 1100002,
SetSignature_Support_Yearly = 1100003,
/// <summary>
/// After the three SetSignature support codes, a second block starts at 1200001 and rises by one
/// through 1200025, so 1200026 is the next unused code.
/// </summary>
GPRemover = 1200001,
SecReportStd = 1200002,
IdleImmune = 1200003,
TSCSE = 1200004,
RunAsGUI = 1200005,
DSM = 1200006,
MessagingSys = 1200007,
CoreConfigurator = 1200008,
WindowsSwitcher = 1200009,
AppLocker = 1200010,
SmartExec = 1200011,
LAPC = 1200012,
TSAlive = 1200013,
DELEGATOR = 1200014,
SAPM = 1200015,
DirLogic = 1200016,
GPHideDrive = 1200017,
SetSignature = 1200018,
SecReportEnt = 1200019,
TSRealTimeMonitor = 1200020,
PIDU = 1200021,
ProfileRemover = 1200022,
SecReportEntStandalone = 1200023,
RegMaster = 1200024,
SecReportEntClone = 1200025
    }
}
