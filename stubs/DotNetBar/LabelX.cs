// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled label, an ordinary Label here.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
    }
}
