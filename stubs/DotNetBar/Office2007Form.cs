// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled form base class. The callers use only ordinary Form members.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }
}
