/*
 * Shows a product name, the running version and a licence line in three docked labels, and turns
 * any click on the control or its labels into one eveCloseForm event. Init fills the labels from
 * an sxProductLicense. The sProductName and sVersion setters write straight to the label text, so
 * they can also be set without Init.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FendaZa
{
    /// <summary>
    /// The product part of the About form: product name, version and licence state. A click on it asks the
    /// form to close.
    /// </summary>
    internal class ucAbout : UserControl
    {
        #region Private Members

        private Label _lblProductName;
        private Label _lblVersion;
        private Label _lblLicense;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user clicks the control.
        /// </summary>
        public event EventHandler eveCloseForm;

        #endregion

        #region Constructors

        public ucAbout()
        {
            _lblProductName = new Label();
            _lblProductName.Dock = DockStyle.Top;
            _lblProductName.Font = new Font(this.Font, FontStyle.Bold);
            _lblProductName.Height = 20;
            _lblVersion = new Label();
            _lblVersion.Dock = DockStyle.Top;
            _lblVersion.Height = 18;
            _lblLicense = new Label();
            _lblLicense.Dock = DockStyle.Fill;

            // Docking is laid out in reverse of the order controls are added, so adding the Fill
            // label first and the product name last puts the name at the top, the version under it
            // and the licence in the space left.
            this.Controls.Add(_lblLicense);
            this.Controls.Add(_lblVersion);
            this.Controls.Add(_lblProductName);

            // This loop runs after the labels are added so that each one forwards its own clicks,
            // because a click on a child label does not raise the parent's Click.
            foreach (Control oControl in this.Controls)
            {
                oControl.BackColor = Color.Transparent;
                oControl.Click += new EventHandler(ucAbout_Click);
            }
            this.Click += new EventHandler(ucAbout_Click);
        }

        #endregion

        #region External Members

        public string sProductName
        {
            get { return _lblProductName.Text; }
            set { _lblProductName.Text = value; }
        }

        public string sVersion
        {
            get { return _lblVersion.Text; }
            set { _lblVersion.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the product, the running version and the licence state.
        /// </summary>
        public void Init(sxProductLicense oProductLicense)
        {
            try
            {
                sProductName = oProductLicense.eProduct.ToString();
                sVersion = "Version " + Application.ProductVersion;
                // Both flags must be true for the "Licensed to" line. Any other combination, such
                // as bIsLicensed true with bIsLicenseMatch false, shows "Unlicensed copy".
                if (oProductLicense.bIsLicensed && oProductLicense.bIsLicenseMatch)
                    _lblLicense.Text = string.Format("Licensed to {0} ({1} licenses)",
                        oProductLicense.oLicenseData.sIssuedTo, oProductLicense.oLicenseData.iNumOfLicenses);
                else
                    _lblLicense.Text = "Unlicensed copy";
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while initializing the About control." + Environment.NewLine + ex.Message);
            }
        }

        private void ucAbout_Click(object sender, EventArgs e)
        {
            if (eveCloseForm != null)
                eveCloseForm(this, EventArgs.Empty);
        }

        #endregion
    }
}
