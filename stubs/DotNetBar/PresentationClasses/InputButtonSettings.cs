// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the settings of a button inside an input control (MaskedTextBoxAdv.ButtonClear). The callers also
// import this namespace (frmEvaluation.cs), so it is kept here.
using System;

namespace DevComponents.DotNetBar.PresentationClasses
{
    public class InputButtonSettings
    {
        private bool _bVisible;

        public bool Visible
        {
            get { return _bVisible; }
            set
            {
                if (_bVisible == value) return;
                _bVisible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;
    }
}
