// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// an item of an ItemPanel or RibbonBar. Each item is shown by its container as a push button
// that raises the item's Click.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class BaseItem : Component
    {
        #region Fields
        private readonly Button _btnView;
        private bool _bVisible = true;
        #endregion

        public BaseItem()
        {
            _btnView = new Button { AutoEllipsis = true };
            _btnView.Click += delegate { OnClick(EventArgs.Empty); };
        }

        #region Properties
        public string Name
        {
            get { return _btnView.Name; }
            set { _btnView.Name = value; }
        }

        public string Text
        {
            get { return _btnView.Text; }
            set { _btnView.Text = value; }
        }

        public bool Visible
        {
            get { return _bVisible; }
            set
            {
                _bVisible = value;
                _btnView.Visible = value;
                if (_btnView.Parent != null)
                    _btnView.Parent.PerformLayout();
            }
        }

        /// <summary>The button the container shows for this item.</summary>
        internal Button btnView
        {
            get { return _btnView; }
        }
        #endregion

        public event EventHandler Click;

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _btnView.Dispose();
            base.Dispose(disposing);
        }
    }
}
