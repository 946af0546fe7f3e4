// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// a panel of items (a vertical list of buttons in the settings dialog).
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ItemPanel : ItemContainerControl
    {
        private readonly ElementStyle _oBackgroundStyle = new ElementStyle();

        /// <summary>BackColor and BorderColor paint the panel.</summary>
        public ElementStyle BackgroundStyle
        {
            get { return _oBackgroundStyle; }
        }

        public eOrientation LayoutOrientation { get; set; }

        protected override bool bVertical
        {
            get { return LayoutOrientation == eOrientation.Vertical; }
        }

        protected override eHorizontalItemsAlignment eAlignment
        {
            get { return eHorizontalItemsAlignment.Left; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (!_oBackgroundStyle.BackColor.IsEmpty)
                using (SolidBrush oBrush = new SolidBrush(_oBackgroundStyle.BackColor))
                    e.Graphics.FillRectangle(oBrush, ClientRectangle);
            if (!_oBackgroundStyle.BorderColor.IsEmpty)
                using (Pen oPen = new Pen(_oBackgroundStyle.BorderColor))
                    e.Graphics.DrawRectangle(oPen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
