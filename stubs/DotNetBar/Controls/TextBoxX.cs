// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled text box, a TextBox with its border style object.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle _oBorder = new ElementStyle();

        public ElementStyle Border
        {
            get { return _oBorder; }
        }
    }
}
