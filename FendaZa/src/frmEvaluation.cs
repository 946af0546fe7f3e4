/*
 * Shows the evaluation and licensing screen for a product, and picks its text, message and buttons
 * from the license passed in. A constructor builds the controls, reads the default button size
 * from resources and calls Init. Init either clears bShowForm or hands off to one InitFor method
 * per evaluation type. Feedback and buy clicks start a worker thread that opens a page through
 * sxProductXML, while timerStatus animates the label. The worker then uses Invoke and BeginInvoke
 * to stop the timer, set the label and re-enable the buttons on the UI thread. Closing the form
 * exits the whole application unless _bOpenAppAfterClose was set first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using DevComponents.DotNetBar;
using System.Diagnostics;
using DevComponents.DotNetBar.PresentationClasses;

namespace FendaZa
{
    internal partial class frmEvaluation : Office2007Form
    {
        /// <summary>
        /// These delegate types wrap the UI-updating methods so that the worker threads can pass
        /// them to Invoke or BeginInvoke and have them run on the form's own thread.
        /// </summary>
        private delegate void dlgEnableButtons();
        private delegate void dlgSetMessage(string sMessage);
        private delegate void dlgSetTimerEnabled(bool bEnabled);
        private delegate void dlgShowMessage(string Message, string Caption,
            MessageBoxButtons Buttons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton);

        #region member fields
        /// <summary>
        /// Shown in lblMessage while a worker thread runs. timerStatus_Tick compares the label with
        /// a literal made of this text plus four more dots, so the two must be changed together.
        /// </summary>
        private string _sText = "Connecting to CalnoRix, please wait.";
        /// <summary>
        /// The product enum's hash code as text. InitProductXML hands it to sxProductXML.Init, and
        /// only when it is non-empty.
        /// </summary>
        private string _sCatalogNumber;
        /// <summary>
        /// Created lazily by InitProductXML on the first feedback or buy request, on that request's
        /// worker thread.
        /// </summary>
        private sxProductXML _oProductXML;
        /// <summary>
        /// Never added to the form. It only carries the default button size read from resources,
        /// and the InitFor methods copy that Size onto each button they show.
        /// </summary>
        private Control control;
        private sxProductLicense _oProductLicense;
        /// <summary>
        /// Status text chosen by whichever InitFor method ran. Init writes it to lblMessage, and
        /// the worker methods put it back after a page opens successfully.
        /// </summary>
        private string _sMessage;
        /// <summary>
        /// Set by Continue and by a successful license load, both before Close. FormClosing then
        /// skips Application.Exit.
        /// </summary>
        bool _bOpenAppAfterClose = false;
        #endregion

        #region properties
        /// <summary>
        /// Exposes the decision Init makes about whether the screen should be displayed at all.
        /// </summary>
        public bool bShowForm
        {
            get { return _bShowForm; }
        }
        
        #endregion
        #region ctor

        /// <summary>
        /// Starts true, so the form is shown unless Init clears it for a licensed product.
        /// </summary>
        bool _bShowForm = true;

        /// <summary>
        /// InitializeComponent must run first because every later step touches designer controls,
        /// and Init must run last because it needs _oProductLicense and control. Any failure is
        /// rethrown as a new exception whose text holds the whole message chain and the stack
        /// trace.
        /// </summary>
        internal frmEvaluation(sxProductLicense oProductLicense, Image imgUpper, e_CalnoRixProducts eProduct)
        {
            try
            {
                InitializeComponent();

                this.Text = string.Format("{0} - {1}", "CalnoRix", eProduct);
                // A product enum gives its hash code, so two values of eProduct only produce
                // different catalog numbers if their hash codes differ.
                _sCatalogNumber = eProduct.GetHashCode().ToString();

                // This is a static call on the library's color scheme class, so the Black scheme
                // is not limited to this one form.
                DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable
                    (DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);

                // pictureBox1 already shows the same resource image from the designer, so for a
                // null image the resource is only needed to size the first row.
                if (imgUpper == null)
                    imgUpper = Properties.Resources.open_strip_small2;
                else
                    pictureBox1.Image = imgUpper;
                control = new Control();
                // The resource values go through Convert.ToInt32. A value that doesn't convert
                // throws, and the catch below rewraps that error.
                control.Height = Convert.ToInt32(Properties.Resources.iDefaultButtonsHeightFrmLicensing);
                control.Width = Convert.ToInt32(Properties.Resources.iDefaultButtonsWidthFrmLicensing);

                _oProductLicense = oProductLicense;

                // Replaces the designer's fixed 78-pixel first row, so the top strip fits the
                // height of whatever image is used.
                tableLayoutPanel1.RowStyles[0].Height = imgUpper.Height;
                Init();
            }
            catch (Exception e)
            {
                throw new Exception
                    ("An unexpected error occurred while trying to load the Evaluation Form." +
                    Environment.NewLine +
                    GetRecursiveException(e) +
                    Environment.NewLine +
                    e.StackTrace);
            }
        }

        /// <summary>
        /// Works the same way as the first constructor, except that the caption shows sProdName.
        /// The catalog number still comes from eProduct.
        /// </summary>
        internal frmEvaluation(sxProductLicense oProductLicense, Image imgUpper, e_CalnoRixProducts eProduct, string sProdName)
        {
            try
            {
                InitializeComponent();

                this.Text = string.Format("{0} - {1}", "CalnoRix", sProdName);
                _sCatalogNumber = eProduct.GetHashCode().ToString();

                DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable
                    (DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);

                if (imgUpper == null)
                    imgUpper = Properties.Resources.open_strip_small2;
                else
                    pictureBox1.Image = imgUpper;
                control = new Control();
                control.Height = Convert.ToInt32(Properties.Resources.iDefaultButtonsHeightFrmLicensing);
                control.Width = Convert.ToInt32(Properties.Resources.iDefaultButtonsWidthFrmLicensing);

                _oProductLicense = oProductLicense;

                tableLayoutPanel1.RowStyles[0].Height = imgUpper.Height;
                Init();
            }
            catch (Exception e)
            {
                throw new Exception
                    ("An unexpected error occurred while trying to load the Evaluation Form." +
                    Environment.NewLine +
                    GetRecursiveException(e) +
                    Environment.NewLine +
                    e.StackTrace);
            }
        }
     

        #endregion

        #region private methods

        /// <summary>
        /// Runs through Invoke from StopStatusTimer, so the Windows Forms timer is only ever
        /// touched on the thread that owns it.
        /// </summary>
        private void SetTimerEnabled(bool bEnabled)
        {
            this.timerStatus.Enabled = bEnabled;
        }

        /// <summary>
        /// The target of dlgShowMessage. It is queued with BeginInvoke so that a worker thread can
        /// raise the error box on the UI thread without waiting for it.
        /// </summary>
        private void ShowMessageAsync(
            string Message, string Caption, MessageBoxButtons Buttons,
            MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton)
        {
            MessageBoxEx.Show(this, Message, Caption, Buttons, msgIcon, msgDefaultButton, true);
        }

        /// <summary>
        /// Covers the same five buttons as DisableButtons. Set License and Go To Web Site are left
        /// out of both, so they stay clickable while a worker runs.
        /// </summary>
        private void EnableButtons()
        {
            this.btnBuyFullVersion.Enabled = true;
            this.btnBuyNow.Enabled = true;
            this.btnClose.Enabled = true;
            this.btnContinue.Enabled = true;
            this.btnFeedback.Enabled = true;
        }

        private void DisableButtons()
        {
            this.btnBuyFullVersion.Enabled = false;
            this.btnBuyNow.Enabled = false;
            this.btnClose.Enabled = false;
            this.btnContinue.Enabled = false;
            this.btnFeedback.Enabled = false;
        }

        /// <summary>
        /// Example: a licensed BETA product clears _bShowForm and leaves the controls as the
        /// designer set them, while a licensed FREEWARE product still gets the freeware layout. The
        /// default branch handles every type not listed, including EVAL_LIMIT_BY_TIME.
        /// btnSetLicense_Click calls this again to lay the form out anew.
        /// </summary>
        private void Init()
        {
            try
            {
                // Checked first because every branch below reads the license.
                if (_oProductLicense == null)
                    throw (new Exception("Product license object is null."));

                if (_oProductLicense.eEvaluationType != e_EvaluationType.FREEWARE &&
                    _oProductLicense.eEvaluationType != e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_EXPERATION_LIMITED_FUNCTIONS &&
                    _oProductLicense.bIsLicensed)
                    _bShowForm = false;
                else
                {
                    switch
                        (_oProductLicense.eEvaluationType)
                    {
                        case e_EvaluationType.BETA:
                            InitForBetaVersions();
                            break;

                        case (e_EvaluationType.FREEWARE):
                            InitForFreeware();
                            break;

                        case (e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS):
                            InitForEvaluationLimitByFunction();
                            break;

                        case (e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_EXPERATION_LIMITED_FUNCTIONS):
                            {
                                InitForEvaluationLimitByTimeAndExperationFunction();
                            }
                            break;

                        default:
                            InitForEvaluationLimitByTime();
                            break;
                    }

                    // Runs after the switch because each InitFor method only fills _sMessage and
                    // leaves the label alone.
                    this.lblMessage.Text = _sMessage;


                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred while trying to Init the Evaluation foem.", e);
            }
        }

        /// <summary>
        /// Rebuilds the sizing control with the same resource values the constructors use.
        /// </summary>
        private void SetButtonsSize()
        {
            this.control = new Control();
            this.control.Height = Convert.ToInt32(Properties.Resources.iDefaultButtonsHeightFrmLicensing);
            this.control.Width = Convert.ToInt32(Properties.Resources.iDefaultButtonsWidthFrmLicensing);
        }

        /// <summary>
        /// Runs on a worker thread. With an empty catalog number the object is still created, but
        /// Init is skipped.
        /// </summary>
        private void InitProductXML()
        {
            try
            {
                _oProductXML = new sxProductXML();
                if (!string.IsNullOrEmpty(_sCatalogNumber))
                    _oProductXML.Init(_sCatalogNumber);
            }
            catch
                (Exception e)
            {
                throw new Exception("Couldn't init Product XML" + Environment.NewLine, e);
            }
        }


        /// <summary>
        /// The target of dlgSetMessage, which the worker methods queue with BeginInvoke.
        /// </summary>
        private void SetMessageAsync(string sMessage)
        {
            this.lblMessage.Text = sMessage;
        }



        /// <summary>
        /// Function-limited layout: Buy Full Version, Set License and Continue are shown. Setting
        /// ImageFixedSize to the button's new size makes the image fill the resized button.
        /// </summary>
        private void InitForEvaluationLimitByFunction()
        {
            this.txtEula.Text = string.Format(Properties.Resources.sEulaEvaluation, Application.ProductName);

            this.btnBuyNow.Visible = false;
            this.btnClose.Visible = false;
            this.btnFeedback.Visible = false;
            this.btnGoToWebSite.Visible = false;
            this.btnBuyFullVersion.Visible = true;
            this.btnSetLicense.Visible = true;
            this.btnContinue.Visible = true;

            this.btnBuyFullVersion.Size = control.Size;
            this.btnSetLicense.Size = control.Size;
            this.btnContinue.Size = control.Size;

            this.btnContinue.ImageFixedSize = this.btnContinue.Size;
            this.btnBuyFullVersion.ImageFixedSize = this.btnBuyFullVersion.Size;
            this.btnSetLicense.ImageFixedSize = this.btnSetLicense.Size;

            _sMessage = Properties.Resources.sFunctionLimitedVersion;
        }

        /// <summary>
        /// The EULA and the message both format the beta expiry date with the long date pattern "D"
        /// of the en-US culture, whatever the machine's culture is.
        /// </summary>
        private void InitForBetaVersions()
        {
            try
            {
                this.txtEula.Text = string.Format(Properties.Resources.sEulaBeta,
                    Application.ProductName,
                    _oProductLicense.dtExpiredDateForBeta.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));

                // When the console may still be launched, Continue is offered next to Feedback and
                // Web Site. Otherwise Close takes its place, and the message switches to the
                // expired text in a cyan highlight.
                if (_oProductLicense.bLaunchConsole)
                {
                    this.btnClose.Visible = false;
                    this.btnBuyFullVersion.Visible = false;
                    this.btnBuyNow.Visible = false;
                    this.btnSetLicense.Visible = false;
                    this.btnFeedback.Visible = true;
                    this.btnContinue.Visible = true;
                    this.btnGoToWebSite.Visible = true;

                    this.btnFeedback.Size = control.Size;
                    this.btnContinue.Size = control.Size;
                    this.btnGoToWebSite.Size = control.Size;

                    this.btnFeedback.ImageFixedSize = this.btnFeedback.Size;
                    this.btnContinue.ImageFixedSize = this.btnContinue.Size;
                    this.btnGoToWebSite.ImageFixedSize = this.btnGoToWebSite.Size;

                    _sMessage = string.Format(Properties.Resources.sBetaPeriod,
                        _oProductLicense.dtExpiredDateForBeta.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));


                }
                else
                {
                    this.btnContinue.Visible = false;
                    this.btnBuyFullVersion.Visible = false;
                    this.btnBuyNow.Visible = false;
                    this.btnSetLicense.Visible = false;
                    this.btnFeedback.Visible = true;
                    this.btnGoToWebSite.Visible = true;
                    this.btnClose.Visible = true;

                    this.btnFeedback.Size = control.Size;
                    this.btnGoToWebSite.Size = control.Size;
                    this.btnClose.Size = control.Size;

                    this.btnFeedback.ImageFixedSize = this.btnFeedback.Size;
                    this.btnGoToWebSite.ImageFixedSize = this.btnGoToWebSite.Size;
                    this.btnClose.ImageFixedSize = this.btnClose.Size;

                    _sMessage = Properties.Resources.sBetaIsExpired;

                    this.lblMessage.ForeColor = Color.FromArgb(0, 220, 255);
                }
            }
            catch (Exception e)
            {
                throw new Exception("An unexpected error occurred while trying to init for beta versions.", e);
            }
        }

        /// <summary>
        /// Freeware layout: Feedback, Web Site and Continue are shown, and none of the buy or
        /// license buttons.
        /// </summary>
        private void InitForFreeware()
        {
            this.txtEula.Text = string.Format(Properties.Resources.sEulaFreeware, Application.ProductName);

            this.btnClose.Visible = false;
            this.btnBuyFullVersion.Visible = false;
            this.btnBuyNow.Visible = false;
            this.btnSetLicense.Visible = false;
            this.btnFeedback.Visible = true;
            this.btnGoToWebSite.Visible = true;
            this.btnContinue.Visible = true;

            this.btnFeedback.Size = control.Size;
            this.btnGoToWebSite.Size = control.Size;
            this.btnContinue.Size = control.Size;

            this.btnFeedback.ImageFixedSize = this.btnFeedback.Size;
            this.btnGoToWebSite.ImageFixedSize = this.btnGoToWebSite.Size;
            this.btnContinue.ImageFixedSize = this.btnContinue.Size;

            _sMessage = Properties.Resources.sMsgForFreeware;
        }

        /// <summary>
        /// In both branches Buy Now, Set License and Continue end up visible. Only the message
        /// differs: the days left, or the expired text in cyan.
        /// </summary>
        private void InitForEvaluationLimitByTimeAndExperationFunction()
        {
            this.txtEula.Text = string.Format(Properties.Resources.sEulaEvaluation, Application.ProductName);

            if (_oProductLicense.bLaunchConsole)
            {
                this.btnClose.Visible = false;
                this.btnBuyFullVersion.Visible = false;
                this.btnFeedback.Visible = false;
                this.btnGoToWebSite.Visible = false;
                this.btnBuyNow.Visible = true;
                this.btnSetLicense.Visible = true;
                this.btnContinue.Visible = true;

                this.btnBuyNow.Size = control.Size;
                this.btnSetLicense.Size = control.Size;
                this.btnContinue.Size = control.Size;

                this.btnBuyNow.ImageFixedSize = this.btnBuyNow.Size;
                this.btnSetLicense.ImageFixedSize = this.btnSetLicense.Size;
                this.btnContinue.ImageFixedSize = this.btnContinue.Size;

                // iEvalDaysLeft fills the resource's placeholder. For example, 12 days left puts
                // "12" into the message.
                _sMessage = string.Format(Properties.Resources.sEvaluationPeriod, _oProductLicense.iEvalDaysLeft.ToString());
            }
            else
            {
                this.btnBuyFullVersion.Visible = false;
                this.btnFeedback.Visible = false;
                this.btnGoToWebSite.Visible = false;
                this.btnClose.Visible = false;
                this.btnBuyNow.Visible = true;
                this.btnSetLicense.Visible = true;
                this.btnContinue.Visible = true;

                this.btnBuyNow.Size = control.Size;
                this.btnSetLicense.Size = control.Size;
                this.btnClose.Size = control.Size;

                this.btnBuyNow.ImageFixedSize = this.btnBuyNow.Size;
                this.btnClose.ImageFixedSize = this.btnClose.Size;
                this.btnSetLicense.ImageFixedSize = this.btnSetLicense.Size;

                _sMessage = Properties.Resources.sEvaluationIsExpired;

                this.lblMessage.ForeColor = Color.FromArgb(0, 220, 255);
            }


        }

        /// <summary>
        /// Layout for the default evaluation type. When the console may not be launched, Close
        /// replaces Continue, so the user can only buy, set a license or exit.
        /// </summary>
        private void InitForEvaluationLimitByTime()
        {
            this.txtEula.Text = string.Format(Properties.Resources.sEulaEvaluation, Application.ProductName);

            if (this._oProductLicense.bLaunchConsole)
            {
                this.btnClose.Visible = false;
                this.btnBuyFullVersion.Visible = false;
                this.btnFeedback.Visible = false;
                this.btnGoToWebSite.Visible = false;
                this.btnBuyNow.Visible = true;
                this.btnSetLicense.Visible = true;
                this.btnContinue.Visible = true;

                this.btnBuyNow.Size = control.Size;
                this.btnSetLicense.Size = control.Size;
                this.btnContinue.Size = control.Size;

                this.btnBuyNow.ImageFixedSize = this.btnBuyNow.Size;
                this.btnSetLicense.ImageFixedSize = this.btnSetLicense.Size;
                this.btnContinue.ImageFixedSize = this.btnContinue.Size;

                _sMessage = string.Format(Properties.Resources.sEvaluationPeriod, _oProductLicense.iEvalDaysLeft.ToString());
            }
            else
            {
                this.btnBuyFullVersion.Visible = false;
                this.btnFeedback.Visible = false;
                this.btnGoToWebSite.Visible = false;
                this.btnContinue.Visible = false;
                this.btnBuyNow.Visible = true;
                this.btnSetLicense.Visible = true;
                this.btnClose.Visible = true;

                this.btnBuyNow.Size = control.Size;
                this.btnSetLicense.Size = control.Size;
                this.btnClose.Size = control.Size;

                this.btnBuyNow.ImageFixedSize = this.btnBuyNow.Size;
                this.btnClose.ImageFixedSize = this.btnClose.Size;
                this.btnSetLicense.ImageFixedSize = this.btnSetLicense.Size;

                _sMessage = Properties.Resources.sEvaluationIsExpired;

                this.lblMessage.ForeColor = Color.FromArgb(0, 220, 255);
            }

        }

        /// <summary>
        /// Runs on the UI thread, straight from the click handlers. It starts a process with the
        /// site URL resource as its argument, and disposing the Process object afterwards does not
        /// stop the program it started.
        /// </summary>
        private void GoToCalnoRixSite()
        {
            try
            {
                using (Process oProcess = new Process())
                {
                    oProcess.StartInfo.FileName = "iexplore";
                    oProcess.StartInfo.Arguments = Properties.Resources.sURLCalnoRix;
                    oProcess.Start();
                }
            }
            catch (Exception e)
            {
                MessageBoxEx.Show(this,
                    "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + GetRecursiveException(e),
                       this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                       MessageBoxDefaultButton.Button1, true);
            }
        }

        /// <summary>
        /// Runs on the worker thread started by btnFeedback_Click. StopStatusTimer runs
        /// synchronously and blanks the label, and the SetMessageAsync queued next then restores
        /// _sMessage. On failure the label keeps the exception text and an error box follows. The
        /// finally re-enables the buttons either way.
        /// </summary>
        private void GoToFeedBackPage()
        {
            try
            {
                if (_oProductXML == null)
                    InitProductXML();
                _oProductXML.GoToFeedBackURL();
                this.StopStatusTimer(string.Empty);
                dlgSetMessage dlgOK = new dlgSetMessage(SetMessageAsync);
                this.BeginInvoke(dlgOK, _sMessage);
            }
            catch
                (Exception e)
            {
                StopStatusTimer(e.Message);
                dlgShowMessage msgBox = new dlgShowMessage(ShowMessageAsync);
                this.BeginInvoke(msgBox, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + GetRecursiveException(e),
                       this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                       MessageBoxDefaultButton.Button1);
            }
            finally
            {
                dlgEnableButtons dlg = new dlgEnableButtons(EnableButtons);
                this.BeginInvoke(dlg);
            }
        }

        /// <summary>
        /// Serves both buy buttons. It follows the same order as GoToFeedBackPage, but opens the
        /// buy page instead.
        /// </summary>
        private void BuyNowOrBuyFullVersionURL()
        {
            try
            {
                if (_oProductXML == null)
                    InitProductXML();
                _oProductXML.GoToBuyNowURL();
                this.StopStatusTimer(string.Empty);
                dlgSetMessage dlgOK = new dlgSetMessage(SetMessageAsync);
                this.BeginInvoke(dlgOK, _sMessage);
            }
            catch (Exception e)
            {
                StopStatusTimer(e.Message);
                dlgShowMessage msgBox = new dlgShowMessage(ShowMessageAsync);
                this.BeginInvoke(msgBox, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + GetRecursiveException(e),
                       this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                       MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // A delegate type declared in frmUpdate. It is built from EnableButtons and
                // invoked with no arguments.
                frmUpdate.dlgEnableButtons dlg = new frmUpdate.dlgEnableButtons(EnableButtons);
                this.BeginInvoke(dlg);
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// The flag must be set before Close, because FormClosing reads it to decide whether to
        /// exit the application.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            _bOpenAppAfterClose = true;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// SetLicense has three outcomes. If nothing gets licensed, an error is shown and Init lays
        /// the form out again. If a license is loaded and matches, the flag is set and the form
        /// closes. If it loads but doesn't match, the form stays open.
        /// </summary>
        private void btnSetLicense_Click(object sender, EventArgs e)
        {
            try
            {
                _oProductLicense.SetLicense();

                if (!_oProductLicense.bIsLicensed)
                {
                    MessageBoxEx.Show(this, "Couldn't load license file", "License set",
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Init();
                    return;
                }
                else
                {
                    if (_oProductLicense.bIsLicenseMatch)
                    {
                        MessageBoxEx.Show(this, "License has set succesfully!", "License set",
                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                        _bOpenAppAfterClose = true;
                        this.Close();
                    }
                    else
                    {
                        MessageBoxEx.Show(Properties.Resources.sErrorLicenseDoesntMath, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show("An unexpected error occured while setting license." + Environment.NewLine +
                    GetRecursiveException(ex), this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// The work runs on a new thread so that this handler returns and the UI thread stays free
        /// to run timerStatus ticks. The thread is not a background thread, so it keeps running
        /// until the page request ends.
        /// </summary>
        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            try
            {
                DisableButtons();
                lblMessage.Text = _sText;
                this.timerStatus.Enabled = true;
                Thread oThread = new Thread(BuyNowOrBuyFullVersionURL);
                oThread.Start();
            }
            catch (Exception ex)
            {
                StopStatusTimer(ex.Message);
                dlgShowMessage msgBox = new dlgShowMessage(ShowMessageAsync);
                base.Invoke(msgBox, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + GetRecursiveException(ex),
                    this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return;
            }
        }

        /// <summary>
        /// Joins the messages from the outermost exception inward, with a newline after each. Outer
        /// "A" with inner "B" gives "A", newline, "B", newline, and null gives an empty string.
        /// </summary>
        private string GetRecursiveException(Exception exp)
        {
            if (exp == null)
                return string.Empty;

            return exp.Message + Environment.NewLine + GetRecursiveException(exp.InnerException);
        }

        /// <summary>
        /// The logo in the bottom row opens the same site as the Web Site button.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            GoToCalnoRixSite();
        }

        private void btnGoToWebSite_Click(object sender, EventArgs e)
        {
            GoToCalnoRixSite();
        }

        /// <summary>
        /// Follows the same sequence as the buy handlers, but without a try block around starting
        /// the thread.
        /// </summary>
        private void btnFeedback_Click(object sender, EventArgs e)
        {
            DisableButtons();
            lblMessage.Text = _sText;
            this.timerStatus.Enabled = true;
            Thread oThread = new Thread(GoToFeedBackPage);
            oThread.Start();
        }

        /// <summary>
        /// Called from worker threads. Invoke blocks until the UI thread has stopped the timer and
        /// set the label. It is skipped when no handle exists, because Invoke needs one, and any
        /// exception, such as from a form closed meanwhile, is dropped.
        /// </summary>
        private void StopStatusTimer(string sStatusMessage)
        {
            try
            {
                if (this.IsHandleCreated)
                {
                    dlgSetTimerEnabled dlgStop = new dlgSetTimerEnabled(SetTimerEnabled);
                    this.Invoke(dlgStop, new object[] { false });

                    // A delegate type declared in frmAbout, built here from SetStatusLabel and
                    // given one string.
                    frmAbout.dlgSetStatusLabel dlgLabelStatus = new frmAbout.dlgSetStatusLabel(SetStatusLabel);
                    this.Invoke(dlgLabelStatus, new object[] { sStatusMessage });
                }
            }
            catch
            {
            }
        }

        private void SetStatusLabel(string sMessage)
        {
            this.lblMessage.Text = sMessage;
        }

        /// <summary>
        /// Works the same way as btnBuyNow_Click and opens the same buy page.
        /// </summary>
        private void btnBuyFullVersion_Click(object sender, EventArgs e)
        {
            try
            {
                DisableButtons();
                lblMessage.Text = _sText;
                this.timerStatus.Enabled = true;
                Thread oThread = new Thread(BuyNowOrBuyFullVersionURL);
                oThread.Start();

            }
            catch (Exception ex)
            {
                StopStatusTimer(ex.Message);
                dlgShowMessage msgBox = new dlgShowMessage(ShowMessageAsync);
                base.Invoke(msgBox, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + GetRecursiveException(ex),
                    this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return;
            }
        }

        /// <summary>
        /// Application.Exit raises FormClosing here with the flag unset. The handler then marks
        /// bEvalFormClosed and calls Exit itself.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Starting from _sText with one dot, each tick adds a dot until there are five. The next
        /// tick resets the label to one dot and adds one, so the label cycles through two to five
        /// dots.
        /// </summary>
        private void timerStatus_Tick(object sender, EventArgs e)
        {
            if (this.lblMessage.Text == "Connecting to CalnoRix, please wait.....")
                this.lblMessage.Text = this._sText;

            this.lblMessage.Text += ".";
        }

        private void frmEvaluation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Continue and a successful licence load set this flag before closing, so the
            // application keeps running. The closing that Application.Exit raises again finds
            // bEvalFormClosed set and returns (Mono's Exit has no guard against re-entry).
            if (this._bOpenAppAfterClose || _oProductLicense.bEvalFormClosed)
                return;

            // Closing the window with its own close box also comes here, so it ends the whole
            // application and not just this form.
            _oProductLicense.bEvalFormClosed = true;
            Application.Exit();
            return;
        }

        /// <summary>
        /// Shown and hidden buttons share cells of the table. Mono's TableLayoutPanel, unlike .NET's, gives a hidden
        /// control a cell too, in Controls order, moving the shown one to a free cell (Continue ended 0 pixels high),
        /// and a moved control's span overwrites its neighbours (Set License vanished): the shown buttons go first,
        /// the hidden ones span one cell.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // The loop iterates over a copy because SetChildIndex reorders the collection. OnShown
            // is used because Visible reads true only once the form is on screen. Each visible
            // button moved to index 0 lands ahead of those moved before it. For freeware this
            // gives Web Site, Continue, Feedback at the front, and only ButtonX controls are
            // touched.
            foreach (Control oControl in new System.Collections.ArrayList(this.tableLayoutPanel1.Controls))
            {
                if (!(oControl is ButtonX))
                    continue;
                if (oControl.Visible)
                    this.tableLayoutPanel1.Controls.SetChildIndex(oControl, 0);
                else
                    this.tableLayoutPanel1.SetColumnSpan(oControl, 1);
            }
            // Raises the Shown event only after the buttons have been reordered.
            base.OnShown(e);
        }

        #endregion

   }
}
