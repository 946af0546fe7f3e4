using System;
using System.Drawing;
using System.Windows.Forms;
using License;

namespace FendaZa
{
    /// <summary>
    /// The licence of one product: its state comes from the licence runtime (License.Status), its evaluation
    /// values from the evaluation type and the build date. It opens the evaluation, About and update forms.
    /// </summary>
    public class sxProductLicense
    {
        #region Private Members

        /// <summary>
        /// Length of the beta period and of a time-limited evaluation, counted from the build date.
        /// </summary>
        private const int _iBetaPeriodDays = 90;
        private const int _iEvaluationPeriodDays = 30;

        /// <summary>
        /// Licence value keys: the product number the licence was issued for, and the licence details.
        /// </summary>
        private const string _sKeyProductNumber = "ProductNumber";
        private const string _sKeyLicenseNumber = "LicenseNumber";
        private const string _sKeyIssuedTo = "IssuedTo";
        private const string _sKeyProductVersion = "ProductVersion";
        private const string _sKeyNumOfLicenses = "NumOfLicenses";
        private const string _sKeyExpirationDate = "ExpirationDate";

        private e_CalnoRixProducts _eProduct;
        private e_EvaluationType _eEvaluationType;
        private Image _imgUpper;
        private Image _imgAboutForm;
        private string _sCredits;
        private DateTime _dtBuildDate;

        private bool _bIsLicensed;
        private bool _bIsLicenseMatch;
        private sxLicenseData _oLicenseData;
        private DateTime _dtExpiredDateForBeta = DateTime.MaxValue;
        private int _iEvalDaysLeft;
        private bool _bLaunchConsole;
        private bool _bEvalFormClosed;

        #endregion

        #region Constructors

        private sxProductLicense(e_CalnoRixProducts eProduct, e_EvaluationType eEvaluationType, Image imgUpper,
            Image imgAboutForm, string sCredits, DateTime dtBuildDate)
        {
            _eProduct = eProduct;
            _eEvaluationType = eEvaluationType;
            _imgUpper = imgUpper;
            _imgAboutForm = imgAboutForm;
            _sCredits = sCredits;
            _dtBuildDate = dtBuildDate.Date;
            ReadLicense();
        }

        /// <summary>
        /// Creates the licence of a product.
        /// </summary>
        /// <param name="eProduct">the product</param>
        /// <param name="eEvaluationType">how an unlicensed copy may be used</param>
        /// <param name="imgUpper">banner of the evaluation form (null: the default one)</param>
        /// <param name="imgAboutForm">background of the splash and About forms (null: the default one)</param>
        /// <param name="sCredits">credits of the About form (null or blank: the default ones)</param>
        /// <param name="dtBuildDate">build date, from which the beta and evaluation periods are counted</param>
        /// <param name="bShowSplash">show the splash form now</param>
        /// <param name="bShowEvaluationForm">show the evaluation form now</param>
        public static sxProductLicense CreateProductLicense(e_CalnoRixProducts eProduct, e_EvaluationType eEvaluationType,
            Image imgUpper, Image imgAboutForm, string sCredits, DateTime dtBuildDate, bool bShowSplash, bool bShowEvaluationForm)
        {
            try
            {
                sxProductLicense oProductLicense = new sxProductLicense(eProduct, eEvaluationType, imgUpper, imgAboutForm, sCredits, dtBuildDate);
                if (bShowSplash)
                    oProductLicense.ShowSplashForm();
                if (bShowEvaluationForm)
                    oProductLicense.ShowEvaluationForm();
                return oProductLicense;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while creating the product license." + Environment.NewLine + ex.Message);
            }
        }

        #endregion

        #region External Members

        public bool bIsLicensed
        {
            get { return _bIsLicensed; }
        }

        /// <summary>
        /// The loaded licence was issued for this product.
        /// </summary>
        internal bool bIsLicenseMatch
        {
            get { return _bIsLicenseMatch; }
        }

        public sxLicenseData oLicenseData
        {
            get { return _oLicenseData; }
        }

        internal e_EvaluationType eEvaluationType
        {
            get { return _eEvaluationType; }
        }

        internal int iEvalDaysLeft
        {
            get { return _iEvalDaysLeft; }
        }

        internal DateTime dtExpiredDateForBeta
        {
            get { return _dtExpiredDateForBeta; }
        }

        /// <summary>
        /// The product may run: licensed, or its beta or evaluation period has not ended.
        /// </summary>
        internal bool bLaunchConsole
        {
            get { return _bLaunchConsole; }
        }

        /// <summary>
        /// The user closed the evaluation form without continuing.
        /// </summary>
        internal bool bEvalFormClosed
        {
            get { return _bEvalFormClosed; }
            set { _bEvalFormClosed = value; }
        }

        internal Image imgAboutForm
        {
            get { return _imgAboutForm; }
        }

        internal e_CalnoRixProducts eProduct
        {
            get { return _eProduct; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lets the user choose a licence file, hands it to the licence runtime and reads the licence again.
        /// </summary>
        public void SetLicense()
        {
            try
            {
                using (OpenFileDialog oDialog = new OpenFileDialog())
                {
                    oDialog.Title = "Set License";
                    oDialog.Filter = "License files (*.license)|*.license|All files (*.*)|*.*";
                    if (oDialog.ShowDialog() != DialogResult.OK)
                        return;
                    Status.LoadLicense(oDialog.FileName);
                }
                ReadLicense();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while setting the license." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Shows the evaluation form unless the product is licensed. Returns false when the user closed it
        /// without continuing; the application is then ending.
        /// </summary>
        public bool ShowEvaluationForm()
        {
            using (frmEvaluation oForm = new frmEvaluation(this, _imgUpper, _eProduct))
            {
                if (oForm.bShowForm)
                    oForm.ShowDialog();
            }
            return !_bEvalFormClosed;
        }

        /// <summary>
        /// Shows the About form.
        /// </summary>
        public void ShowAboutForm()
        {
            using (frmAbout oForm = new frmAbout(_imgAboutForm, this, _eProduct, _sCredits ?? string.Empty))
            {
                oForm.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the update form, which checks the catalogue for a newer version.
        /// </summary>
        public void ShowUpdateForm()
        {
            using (frmUpdate oForm = new frmUpdate(null, (int)_eProduct, _oLicenseData, _eEvaluationType))
            {
                oForm.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the splash form, which closes itself after its timer.
        /// </summary>
        private void ShowSplashForm()
        {
            using (frmAbout oForm = new frmAbout(this))
            {
                oForm.ShowDialog();
            }
        }

        /// <summary>
        /// Reads the licence state from the licence runtime and computes the evaluation values.
        /// </summary>
        private void ReadLicense()
        {
            _oLicenseData = new sxLicenseData();
            _bIsLicensed = Status.Licensed;
            _bIsLicenseMatch = _bIsLicensed &&
                Convert.ToString(_oLicenseData.GetLicValByKey(_sKeyProductNumber)) == ((int)_eProduct).ToString();
            if (_bIsLicensed)
            {
                _oLicenseData = new sxLicenseData(
                    Convert.ToString(_oLicenseData.GetLicValByKey(_sKeyLicenseNumber)),
                    Convert.ToString(_oLicenseData.GetLicValByKey(_sKeyIssuedTo)),
                    Convert.ToString(_oLicenseData.GetLicValByKey(_sKeyProductVersion)),
                    Convert.ToInt32(_oLicenseData.GetLicValByKey(_sKeyNumOfLicenses)),
                    Convert.ToDateTime(_oLicenseData.GetLicValByKey(_sKeyExpirationDate)));
            }

            DateTime dtEnd;
            switch (_eEvaluationType)
            {
                case e_EvaluationType.BETA:
                case e_EvaluationType.BETA_FREEWARE:
                    _dtExpiredDateForBeta = _dtBuildDate.AddDays(_iBetaPeriodDays);
                    dtEnd = _dtExpiredDateForBeta;
                    break;
                case e_EvaluationType.EVAL_LIMIT_BY_TIME:
                case e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_FUNCTIONS:
                case e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_EXPERATION_LIMITED_FUNCTIONS:
                    dtEnd = _dtBuildDate.AddDays(_iEvaluationPeriodDays);
                    break;
                case e_EvaluationType.NOT_EVALUATED:
                    // No evaluation period at all.
                    dtEnd = DateTime.MinValue;
                    break;
                default:
                    // FREEWARE and EVAL_LIMIT_BY_FUNCTIONS have no time limit.
                    dtEnd = DateTime.MaxValue;
                    break;
            }

            if (dtEnd == DateTime.MaxValue)
                _iEvalDaysLeft = 0;
            else
                _iEvalDaysLeft = Math.Max(0, (dtEnd - DateTime.Today).Days);
            _bLaunchConsole = (_bIsLicensed && _bIsLicenseMatch) || DateTime.Today < dtEnd;
        }

        #endregion
    }
}
