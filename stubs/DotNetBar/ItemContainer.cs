// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// what ItemPanel and RibbonBar share: an Items collection whose items show as buttons, stacked
// (vertical) or in a row aligned left or right.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public abstract class ItemContainerControl : Control
    {
        private readonly SubItemsCollection _oItems;

        protected ItemContainerControl()
        {
            _oItems = new SubItemsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public SubItemsCollection Items
        {
            get { return _oItems; }
        }

        public string LicenseKey { get; set; }

        protected abstract bool bVertical { get; }

        protected abstract eHorizontalItemsAlignment eAlignment { get; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle oArea = ClientRectangle;
            oArea.Inflate(-2, -2);
            if (bVertical)
            {
                int iTop = oArea.Top;
                foreach (BaseItem oItem in _oItems)
                {
                    if (!oItem.Visible) continue;
                    oItem.btnView.SetBounds(oArea.Left, iTop, oArea.Width, 28);
                    iTop += 30;
                }
                return;
            }

            int iWidth = 0;
            foreach (BaseItem oItem in _oItems)
                if (oItem.Visible) iWidth += ButtonWidth(oItem) + 2;
            int iLeft = oArea.Left;
            if (eAlignment == eHorizontalItemsAlignment.Right) iLeft = oArea.Right - iWidth;
            foreach (BaseItem oItem in _oItems)
            {
                if (!oItem.Visible) continue;
                int iButton = ButtonWidth(oItem);
                oItem.btnView.SetBounds(iLeft, oArea.Top, iButton, oArea.Height);
                iLeft += iButton + 2;
            }
        }

        /// <summary>
        /// The text's width (Mono's Button.GetPreferredSize gives the current size, which grew at each layout).
        /// </summary>
        private static int ButtonWidth(BaseItem oItem)
        {
            Button btnView = oItem.btnView;
            int iImage = btnView.Image != null && btnView.TextImageRelation != TextImageRelation.ImageAboveText ? btnView.Image.Width : 0;
            return System.Math.Max(75, TextRenderer.MeasureText(btnView.Text, btnView.Font).Width + iImage + 16);
        }

        public class SubItemsCollection : Collection<BaseItem>
        {
            private readonly ItemContainerControl _oOwner;

            internal SubItemsCollection(ItemContainerControl oOwner)
            {
                _oOwner = oOwner;
            }

            public void AddRange(BaseItem[] arrItems)
            {
                foreach (BaseItem oItem in arrItems)
                    Add(oItem);
            }

            protected override void InsertItem(int index, BaseItem item)
            {
                base.InsertItem(index, item);
                _oOwner.Controls.Add(item.btnView);
                _oOwner.PerformLayout();
            }

            protected override void RemoveItem(int index)
            {
                _oOwner.Controls.Remove(this[index].btnView);
                base.RemoveItem(index);
                _oOwner.PerformLayout();
            }
        }
    }
}
