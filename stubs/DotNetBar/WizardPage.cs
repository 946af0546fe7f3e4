// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// one page of the Wizard. A Panel with the title, description and image the wizard header shows,
// its own Back/Next/Cancel events (raised by the wizard before its own) and the states of the
// wizard buttons while it is shown.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class WizardPage : Panel
    {
        #region Fields
        private readonly ElementStyle _oStyle = new ElementStyle();
        private bool _bInteriorPage = true;
        private string _sPageTitle = string.Empty;
        private string _sPageDescription = string.Empty;
        private Image _oPageHeaderImage;
        private eWizardButtonState _eNextButtonEnabled = eWizardButtonState.Auto;
        private eWizardButtonState _eBackButtonEnabled = eWizardButtonState.Auto;
        #endregion

        #region Properties
        public bool AntiAlias { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        /// <summary>Style.BackColor and Style.BackgroundImage paint the page.</summary>
        public ElementStyle Style
        {
            get { return _oStyle; }
        }

        /// <summary>An interior page sits under the wizard header; an exterior one (false) fills the wizard above the buttons.</summary>
        public bool InteriorPage
        {
            get { return _bInteriorPage; }
            set { _bInteriorPage = value; NotifyWizard(); }
        }

        public string PageTitle
        {
            get { return _sPageTitle; }
            set { _sPageTitle = value ?? string.Empty; NotifyWizard(); }
        }

        public string PageDescription
        {
            get { return _sPageDescription; }
            set { _sPageDescription = value ?? string.Empty; NotifyWizard(); }
        }

        public Image PageHeaderImage
        {
            get { return _oPageHeaderImage; }
            set { _oPageHeaderImage = value; NotifyWizard(); }
        }

        public eWizardButtonState NextButtonEnabled
        {
            get { return _eNextButtonEnabled; }
            set { _eNextButtonEnabled = value; NotifyWizard(); }
        }

        public eWizardButtonState BackButtonEnabled
        {
            get { return _eBackButtonEnabled; }
            set { _eBackButtonEnabled = value; NotifyWizard(); }
        }
        #endregion

        #region Events
        public event CancelEventHandler NextButtonClick;
        public event CancelEventHandler BackButtonClick;
        public event CancelEventHandler CancelButtonClick;

        internal void RaiseNextButtonClick(CancelEventArgs e)
        {
            NextButtonClick?.Invoke(this, e);
        }

        internal void RaiseBackButtonClick(CancelEventArgs e)
        {
            BackButtonClick?.Invoke(this, e);
        }

        internal void RaiseCancelButtonClick(CancelEventArgs e)
        {
            CancelButtonClick?.Invoke(this, e);
        }
        #endregion

        #region Drawing
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!_oStyle.BackColor.IsEmpty)
            {
                using (SolidBrush oBrush = new SolidBrush(_oStyle.BackColor))
                    e.Graphics.FillRectangle(oBrush, ClientRectangle);
            }
            else
            {
                base.OnPaintBackground(e);
            }
            if (_oStyle.BackgroundImage != null)
                e.Graphics.DrawImage(_oStyle.BackgroundImage, 0, 0, _oStyle.BackgroundImage.Width, _oStyle.BackgroundImage.Height);
        }
        #endregion

        private void NotifyWizard()
        {
            Wizard oWizard = Parent as Wizard;
            if (oWizard != null)
                oWizard.RefreshPage(this);
        }
    }
}
