// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the masked text box with a clear button. A MaskedTextBox and, when ButtonClear.Visible is set, a
// small clear button (a cross) at its right (side by side in one control: Mono does not show children inside a
// text box). The button empties the text.
// The mask settings the designers assign are passed to the inner box.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.PresentationClasses;

namespace DevComponents.DotNetBar.Controls
{
    public class MaskedTextBoxAdv : Control
    {
        #region Fields
        private readonly ElementStyle _oBackgroundStyle = new ElementStyle();
        private readonly InputButtonSettings _oButtonClear = new InputButtonSettings();
        private readonly MaskedTextBox _txtMasked;
        private readonly Button _btnClear;
        #endregion

        public MaskedTextBoxAdv()
        {
            _txtMasked = new MaskedTextBox { Dock = DockStyle.Fill, Name = "maskedTextBox" };
            _txtMasked.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
            _btnClear = new Button { Dock = DockStyle.Right, Width = 20, Visible = false, TabStop = false,
                Name = "buttonClear" };
            _btnClear.Paint += btnClear_Paint;
            _btnClear.Click += btnClear_Click;
            Controls.Add(_txtMasked);
            Controls.Add(_btnClear);
            _oButtonClear.VisibleChanged += delegate { _btnClear.Visible = _oButtonClear.Visible; };
            Size = new Size(100, _txtMasked.PreferredHeight);
        }

        #region Properties
        public ElementStyle BackgroundStyle
        {
            get { return _oBackgroundStyle; }
        }

        public InputButtonSettings ButtonClear
        {
            get { return _oButtonClear; }
        }

        public override string Text
        {
            get { return _txtMasked.Text; }
            set { _txtMasked.Text = value; }
        }

        public string Mask
        {
            get { return _txtMasked.Mask; }
            set { _txtMasked.Mask = value; }
        }

        public MaskFormat CutCopyMaskFormat
        {
            get { return _txtMasked.CutCopyMaskFormat; }
            set { _txtMasked.CutCopyMaskFormat = value; }
        }

        public MaskFormat TextMaskFormat
        {
            get { return _txtMasked.TextMaskFormat; }
            set { _txtMasked.TextMaskFormat = value; }
        }

        public InsertKeyMode InsertKeyMode
        {
            get { return _txtMasked.InsertKeyMode; }
            set { _txtMasked.InsertKeyMode = value; }
        }

        public bool RejectInputOnFirstFailure
        {
            get { return _txtMasked.RejectInputOnFirstFailure; }
            set { _txtMasked.RejectInputOnFirstFailure = value; }
        }

        public bool ResetOnPrompt
        {
            get { return _txtMasked.ResetOnPrompt; }
            set { _txtMasked.ResetOnPrompt = value; }
        }

        public HorizontalAlignment TextAlign
        {
            get { return _txtMasked.TextAlign; }
            set { _txtMasked.TextAlign = value; }
        }

        public Type ValidatingType
        {
            get { return _txtMasked.ValidatingType; }
            set { _txtMasked.ValidatingType = value; }
        }
        #endregion

        /// <summary>Draws the cross itself: a 20 px button has no room for its text under Mono.</summary>
        private void btnClear_Paint(object sender, PaintEventArgs e)
        {
            int iMidX = _btnClear.Width / 2, iMidY = _btnClear.Height / 2;
            using (Pen oPen = new Pen(_btnClear.Enabled ? SystemColors.ControlText : SystemColors.GrayText, 2))
            {
                e.Graphics.DrawLine(oPen, iMidX - 3, iMidY - 3, iMidX + 3, iMidY + 3);
                e.Graphics.DrawLine(oPen, iMidX - 3, iMidY + 3, iMidX + 3, iMidY - 3);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            Text = string.Empty;
        }
    }
}
