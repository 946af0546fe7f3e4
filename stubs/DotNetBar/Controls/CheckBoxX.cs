// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled check box, a CheckBox with the value it stands for when checked.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
        public object CheckValue { get; set; }
    }
}
