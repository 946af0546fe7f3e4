// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled message box, shown here as the ordinary MessageBox.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public static class MessageBoxEx
    {
        public static DialogResult Show(string sText)
        {
            return MessageBox.Show(sText);
        }

        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons eButtons, MessageBoxIcon eIcon)
        {
            return MessageBox.Show(sText, sCaption, eButtons, eIcon);
        }

        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons eButtons, MessageBoxIcon eIcon,
            MessageBoxDefaultButton eDefaultButton)
        {
            return MessageBox.Show(sText, sCaption, eButtons, eIcon, eDefaultButton);
        }

        public static DialogResult Show(IWin32Window oOwner, string sText, string sCaption, MessageBoxButtons eButtons,
            MessageBoxIcon eIcon)
        {
            return MessageBox.Show(oOwner, sText, sCaption, eButtons, eIcon);
        }

        public static DialogResult Show(IWin32Window oOwner, string sText, string sCaption, MessageBoxButtons eButtons,
            MessageBoxIcon eIcon, MessageBoxDefaultButton eDefaultButton, bool bTopMost)
        {
            return MessageBox.Show(oOwner, sText, sCaption, eButtons, eIcon, eDefaultButton);
        }
    }
}
