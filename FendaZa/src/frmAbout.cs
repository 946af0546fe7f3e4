/*
 * Shows product and license details over a background image, either as a self-closing splash
 * screen (license-only constructor) or as an about box with scrolling credits (full constructor).
 * Init sizes the form to the background image and picks which pair of action buttons is visible
 * from the license state; splash mode hides them all. The buy and feedback buttons start a worker
 * thread that builds the product URL object on first use, while timerChangeStatus animates the
 * status label; the worker changes controls only through BeginInvoke. A System.Timers.Timer
 * scrolls the credits label, also marshalled through BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FendaZa
{
    internal partial class frmAbout : Form
    {
        /// <summary>
        /// Delegate for the form close method
        /// </summary>
        private delegate void dlgCloseForm();

        /// <summary>
        /// Delegate to set the timer
        /// </summary>
        /// <param name="bEnabled">timer settings</param>
        private delegate void dlgSetTimer(bool bEnabled);

        /// <summary>
        /// Delegate for the credits timer
        /// </summary>
        private delegate void dlgTimerCredit();

        /// <summary>
        /// Delegate for showing a message
        /// </summary>
        /// <param name="Message">Message</param>
        /// <param name="Caption">Caption</param>
        /// <param name="Buttons">Buttons</param>
        /// <param name="msgIcon">Msg Icon</param>
        /// <param name="msgDefaultButton">Msg Default Button</param>
        private delegate void dlgShowMessage(String Message, String Caption, MessageBoxButtons Buttons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton);

        /// <summary>
        /// Delegate to change the status label
        /// </summary>
        /// <param name="sText">Text </param>
        public delegate void dlgSetStatusLabel(String sText);

        /// <summary>
        /// Time a splash screen is shown
        /// </summary>
        private int _iTimer = Convert.ToInt32(Properties.Resources.iTimerForAbout);

        /// <summary>
        /// Text for the status msg
        /// </summary>
        private string _sText = "Connecting to CalnoRix, please wait.";

        /// <summary>
        /// Credits
        /// </summary>
        private String _sCredits;

        /// <summary>
        /// String form of the product enum's hash code, passed to sxProductXML.Init; set only by
        /// the full constructor, so it stays null for the splash screen.
        /// </summary>
        private String _sCatalogNumber;

        /// <summary>
        /// Product XML info
        /// </summary>
        private sxProductXML _oProductXML;

        /// <summary>
        /// Declares the control to send to the buttons
        /// </summary>
        private Control control;

        /// <summary>
        /// Declares the sxProductLicense
        /// </summary>
        private sxProductLicense _oProductLicense;

        /// <summary>
        /// True only when the license-only constructor built the form: Init then hides every button
        /// and timerSplash_Tick closes the form.
        /// </summary>
        private bool _bShownFromProgram;

        /// <summary>
        /// These three are filled by InitProductXML; the buy-now and buy-full-version entries both
        /// receive sBuyNowURL.
        /// </summary>
        private string _sSiteForBuyNowWindow;

        private string _sSiteForFeedBack;

        private string _sSiteForBuyFullVersion;

        /// <summary>
        /// Designer Constructor
        /// </summary>
        public frmAbout()
        {
            // Set before InitializeComponent so nothing created there sees a stale value.
            _bShownFromProgram = false;
            InitializeComponent();
            // Interval of 20 ms, not yet enabled. The designer's Dispose disposes this timer, so
            // every constructor must create it; its Elapsed handler is attached in frmAbout_Load.
            timerCredits = new System.Timers.Timer(20);
        }

        /// <summary>
        /// Program ctor
        /// </summary>
        /// <param name="oProductLicense">CalnoRix ProductLicense</param>
        public frmAbout(sxProductLicense oProductLicense)
            : this()
        {
            // Chains to the designer constructor, so timerCredits and the controls exist before
            // anything here runs.
            try
            {
                this.Height -= 35;

                _oProductLicense = oProductLicense;
                this.StartPosition = FormStartPosition.CenterScreen;
                timerSplash.Interval = _iTimer;
                // An empty status text together with the still-disabled credits timer makes Init
                // size the form to exactly the background image, leaving the label strip below it
                // out of view.
                lblStatus.Text = string.Empty;
                lblCredits.Text = string.Empty;
                _bShownFromProgram = true;
                // Init picks no buttons here because the flag above is already true; it hides them
                // all instead.
                Init(_oProductLicense.imgAboutForm);
                // Enabled only after Init returns, so if Init throws the catch below runs and the
                // splash never closes itself.
                timerSplash.Enabled = true;
                timerCredits.Enabled = false;
               
            }
            catch (Exception er)
            {
                // The error is shown rather than rethrown, so the caller still receives a
                // constructed form.
                DevComponents.DotNetBar.MessageBoxEx.Show("An unexpected error occurred while trying to load the about form." + Environment.NewLine + er.Message,this.FindForm().Text,MessageBoxButtons.OK,MessageBoxIcon.Error); 
            }
        }     

        private System.Timers.Timer timerCredits;

        /// <summary>
        /// Does not chain to the designer constructor: it repeats InitializeComponent and the timer
        /// creation, and leaves the splash flag at false so Init chooses buttons from the license.
        /// </summary>
        public frmAbout(Image imgBackGround, sxProductLicense oProductLicense, e_CalnoRixProducts eProduct, String sCredits)
        {
            InitializeComponent();
            
            this.timerCredits = new System.Timers.Timer(20);

            // Empty or whitespace-only credits fall back to the text held in resources.
            if (string.IsNullOrEmpty(sCredits.Trim()))
            {
                _sCredits = Properties.Resources.sCredits;
            }
            else
            {
                _sCredits = sCredits;
            }
           
            this.lblCredits.Text = _sCredits;
            this.lblStatus.Text = string.Empty;
            // Stored for InitProductXML, which builds the URL object only when a buy or feedback
            // button is first pressed.
            _sCatalogNumber = eProduct.GetHashCode().ToString();

            // Enabled before Init so Init adds the credits and status label heights to the form
            // height.
            this.timerCredits.Enabled = true;
            // Five pixels per character: 100 characters give 500 px; 130 characters give 650 px,
            // which the check below caps at the current form width (579 with the designer size).
            // Init later resets the form width to the image width without recapping.
            this.lblCredits.Width = this.lblCredits.Text.Length * 5;

            if (this.lblCredits.Width > this.Width)
            {
                this.lblCredits.Width = this.Width;
            }

            // Switches the DotNetBar Office 2007 color scheme to Silver before Init shows the
            // buttons.
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver);
            _oProductLicense = oProductLicense;
            Init(imgBackGround);
        }

        /// <summary>
        /// init the about form
        /// </summary>
        /// <param name="imgBackground"></param>
        private void Init(Image imgBackground)
        {
            try
            {
                // A plain Control used only as a size template: each InitFor method copies its
                // Size, read from resources, to the two buttons it shows and to their
                // ImageFixedSize.
                control = new Control();
                control.Height = Convert.ToInt32(Properties.Resources.iDefaultButtonsHeightFrmAbout);
                control.Width = Convert.ToInt32(Properties.Resources.iDefaultButtonsWidthFrmAbout);

                // A null image keeps the designer's background image.
                if (imgBackground == null)
                {
                    imgBackground = this.BackgroundImage;
                }

                this.BackgroundImage = imgBackground;

                if (string.IsNullOrEmpty(lblStatus.Text) &&  !timerCredits.Enabled)
                {
                    this.Height = this.BackgroundImage.Height;
                }
                else
                {
                    // For example, a 400 px image with the 13 px credits label and 14 px status
                    // label gives a 427 px form.
                    this.Height = this.BackgroundImage.Height + lblCredits.Height + lblStatus.Height;
                }
                this.Width = this.BackgroundImage.Width;
                // Starts the credits just past the right edge so TimerCreditsAsync scrolls them in
                // from the right.
                lblCredits.Left = this.Width;

                #region Set the buttons visible
                if (!_bShownFromProgram)
                {
                    // FREEWARE never takes the licensed branch even when bIsLicensed is true; it
                    // falls to the switch. A licensed copy whose license does not match gets the
                    // time-limited pair (Set License and Buy Now).
                    if (_oProductLicense.eEvaluationType != e_EvaluationType.FREEWARE && _oProductLicense.bIsLicensed)
                    {
                        if (_oProductLicense.bIsLicenseMatch)
                        {
                            InitForLicensed();
                        }
                        else
                        {
                            InitForEvalTimeLimit();
                        }
                    }
                    else
                    {
                        // Each case hides all buttons and shows one pair; an evaluation type not
                        // listed here leaves the buttons as the designer set them.
                        switch (_oProductLicense.eEvaluationType)
                        {
                            case e_EvaluationType.BETA:
                                InitForBeta();
                                break;
                            case e_EvaluationType.FREEWARE:
                            case e_EvaluationType.BETA_FREEWARE:
                                InitForBetaFreeware();
                                break;
                            case e_EvaluationType.EVAL_LIMIT_BY_TIME:
                                InitForEvalTimeLimit();
                                break;
                            case e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS:
                                InitForEvalFunctionLimit();
                                break;
                            case e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_FUNCTIONS:
                                InitForEvalTimeLimit();
                                break;
                            case e_EvaluationType.NOT_EVALUATED:
                                InitForEvalFunctionLimit();
                                break;
                            case e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_EXPERATION_LIMITED_FUNCTIONS:
                                InitForEvalTimeLimit();
                                break;
                        }
                    }
                }

                // Splash mode shows no buttons whatever the license says.
                if (_bShownFromProgram)
                {
                    HideAllButtons();
                }
                #endregion
                // Also needs _oProductLicense set; any failure in this method is caught below.
                ucAbout1.Init(_oProductLicense);
            }
            catch (Exception er)
            {
                // Only the inner message text is kept. The full constructor has no catch, so this
                // reaches its caller; the license-only constructor shows it in a message box.
                throw new Exception("An unexpected error occurred while trying to init the About form." + Environment.NewLine + er.Message);
            }
        }

        /// <summary>
        /// Init the form if the license is expired
        /// </summary>
        private void InitForExtendedExpired()
        {
            // Shows Set License and Buy Full Version at the template size.
            HideAllButtons();
            btnSetLicense.Visible = true;
            btnBuyFullVersion.Visible = true;
            btnSetLicense.Size = control.Size;
            btnBuyFullVersion.Size = control.Size;
            btnSetLicense.ImageFixedSize = btnSetLicense.Size;
            btnBuyFullVersion.ImageFixedSize = btnBuyFullVersion.Size;
        }

        /// <summary>
        /// Runs on the worker thread started by the buy buttons. The URL object is built once and
        /// reused by later clicks; after opening the page, the status animation is stopped and
        /// Close is queued to the UI thread.
        /// </summary>
        private void BuyNowOrBuyFullVersionURL()
        {
            try
            {
                if (_oProductXML == null)
                {
                    InitProductXML();
                }

                _oProductXML.GoToBuyNowURL();
                StopStatusTimer(string.Empty);
                this.BeginInvoke(new dlgCloseForm(this.Close));
            }
            catch (Exception er)
            {
                // The status label ends showing the error text in place of the animated dots.
                StopStatusTimer(er.Message);
                dlgShowMessage d = new dlgShowMessage(this.ShowMessageAsync);
                // A form closed meanwhile has no handle to queue to: nothing is shown then.
                if (this.IsHandleCreated)
                    this.BeginInvoke(d, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + er.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Set the status label
        /// </summary>
        /// <param name="sText">Text</param>
        private void SetStatusLabel(String sText)
        {
            // Runs on the UI thread when queued by StopStatusTimer.
            this.lblStatus.Text = sText;
        }

        /// <summary>
        /// Sets the status timer
        /// </summary>
        /// <param name="bEnabled">Enabled</param>
        private void SetTimerStatusAsync(bool bEnabled)
        {
            // Runs on the UI thread when queued by StopStatusTimer.
            this.timerChangeStatus.Enabled = bEnabled;
        }

        /// <summary>
        /// Callable from the worker thread because both updates are queued through BeginInvoke. The
        /// timer-stop is queued first, so the animation cannot append a dot to the final text. Any
        /// exception from queuing is swallowed, and the caller carries on to its close or message
        /// step.
        /// </summary>
        private void StopStatusTimer(String sStatusMessage)
        {
            try
            {
                dlgSetTimer d = new dlgSetTimer(this.SetTimerStatusAsync);
                this.BeginInvoke(d, false);
                if (this.IsHandleCreated)
                {

                    dlgSetStatusLabel dd = new dlgSetStatusLabel(this.SetStatusLabel);
                    this.BeginInvoke(dd, sStatusMessage);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Shows Set License and Go To Web Site at the template size.
        /// </summary>
        private void InitForLicensed()
        {
            HideAllButtons();
            btnSetLicense.Visible = true;
            btnGoToWebSite.Visible = true;
            btnSetLicense.Size = control.Size;
            btnGoToWebSite.Size = control.Size;
            btnSetLicense.ImageFixedSize = btnSetLicense.Size;
            btnGoToWebSite.ImageFixedSize = btnGoToWebSite.Size;
        }

        /// <summary>
        /// Runs on the UI thread. It moves the label one pixel left per tick, about 50 px per
        /// second at 20 ms; once the label is fully off the left edge (Left at or below -Width), it
        /// restarts at Width-1. A 200 px label on a 579 px form runs from 578 down to -200, then
        /// jumps back to 578.
        /// </summary>
        private void TimerCreditsAsync()
        {
            if (this.lblCredits.Left <= -this.lblCredits.Width)
            {
                this.lblCredits.Left = this.Width-1;
            }
            else
            {
                this.lblCredits.Left = this.lblCredits.Left - 1;
            }
        }

        /// <summary>
        /// Show a message without wait
        /// </summary>
        /// <param name="Message">Message</param>
        /// <param name="Caption">Caption</param>
        /// <param name="Buttons">Buttons</param>
        /// <param name="msgIcon">Msg Icon</param>
        /// <param name="msgDefaultButton">Msg Default Button</param>
        private void ShowMessageAsync(String Message, String Caption, MessageBoxButtons Buttons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton)
        {
            // Uses this form as the owner, so the box appears over the about form.
            DevComponents.DotNetBar.MessageBoxEx.Show(this, Message, Caption, Buttons, msgIcon, msgDefaultButton, true);
        }

        /// <summary>
        /// Init the form for evaluation function limit
        /// </summary>
        private void InitForEvalFunctionLimit()
        {
            // Shows Set License and Buy Full Version.
            HideAllButtons();
            btnSetLicense.Visible = true;
            btnBuyFullVersion.Visible = true;
            btnSetLicense.Size = control.Size;
            btnBuyFullVersion.Size = control.Size;
            btnSetLicense.ImageFixedSize = btnSetLicense.Size;
            btnBuyFullVersion.ImageFixedSize = btnBuyFullVersion.Size;
        }

        /// <summary>
        /// Init the form for evaluation time limit
        /// </summary>
        private void InitForEvalTimeLimit()
        {
            // Shows Set License and Buy Now.
            HideAllButtons();
            btnSetLicense.Visible = true;
            btnBuyNow.Visible = true;
            btnSetLicense.Size = control.Size;
            btnBuyNow.Size = control.Size;
            btnSetLicense.ImageFixedSize = btnSetLicense.Size;
            btnBuyNow.ImageFixedSize = btnBuyNow.Size;

        }

        /// <summary>
        /// Init the form for Beta
        /// </summary>
        private void InitForBeta()
        {
            // Shows Go To Web Site and Feedback.
            HideAllButtons();
            btnGoToWebSite.Visible = true;
            btnFeedBack.Visible = true;
            btnGoToWebSite.Size = control.Size;
            btnFeedBack.Size = control.Size;
            btnGoToWebSite.ImageFixedSize = btnGoToWebSite.Size;
            btnFeedBack.ImageFixedSize = btnFeedBack.Size;
        }

        /// <summary>
        /// Init the form for Beta Freeware
        /// </summary>
        private void InitForBetaFreeware()
        {
            // Shows the same pair as InitForBeta.
            HideAllButtons();
            btnGoToWebSite.Visible = true;
            btnFeedBack.Visible = true;
            btnGoToWebSite.Size = control.Size;
            btnFeedBack.Size = control.Size;
            btnGoToWebSite.ImageFixedSize = btnGoToWebSite.Size;
            btnFeedBack.ImageFixedSize = btnFeedBack.Size;
        }

        /// <summary>
        /// Hides all the buttons
        /// </summary>
        private void HideAllButtons()
        {
            // Every InitFor method calls this first, so only the pair it then shows stays visible.
            btnSetLicense.Visible = false;
            btnBuyNow.Visible = false;
            btnGoToWebSite.Visible = false;
            btnBuyFullVersion.Visible = false;
            btnFeedBack.Visible = false;
        }

        /// <summary>
        /// Init an object to get Product info from CalnoRix
        /// </summary>
        private void InitProductXML()
        {
            try
            {
                // The catalog number must already be set; only the full constructor sets it.
                _oProductXML = new sxProductXML();
                _oProductXML.Init(_sCatalogNumber);

                _sSiteForBuyNowWindow = _oProductXML.sBuyNowURL;
                // The full-version link uses the same buy-now URL.
                _sSiteForBuyFullVersion = _oProductXML.sBuyNowURL;
                _sSiteForFeedBack = _oProductXML.sFeedBackURL;
            }
            catch (Exception er)
            {
                // Wrapped, then caught again by the worker's catch, which reports it to the user.
                throw new Exception("Couldn't init Product XML" + Environment.NewLine + er.Message);
            }
        }

        /// <summary>
        /// Opens the web site
        /// </summary>
        private void GoToWebSite()
        {
           
            try
            {
                // Starts a process for the site URL held in resources; the using block disposes
                // only the Process object, not the program it started.
                this.Dispose();
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.FileName = "iexplore";
                    p.StartInfo.Arguments = Properties.Resources.sURLCalnoRix;
                    p.Start();
                    this.Close();
                }
            }
            catch (Exception er)
            {
                // pictureBox1_Click turns this into a message box; btnGoToWebSite_Click_1 has no
                // catch.
                throw new Exception("An unexpected error occurred while trying to load the webSite." + Environment.NewLine + er.Message);
            }
        }

        /// <summary>
        /// Gets a FeedBack page for each catalog number
        /// </summary>
        private void GoToFeedBackPage()
        {
            // Runs on the worker thread started by btnFeedBack_Click and follows the same pattern
            // as the buy handler, but with the feedback URL.
            try
            {
                if (_oProductXML == null)
                {
                    InitProductXML();
                }

                _oProductXML.GoToFeedBackURL();
                StopStatusTimer(string.Empty);
                this.BeginInvoke(new dlgCloseForm(this.Close));
            }
            catch (Exception er)
            {
                StopStatusTimer(er.Message);
                dlgShowMessage d = new dlgShowMessage(this.ShowMessageAsync);
                // A form closed meanwhile has no handle to queue to: nothing is shown then.
                if (this.IsHandleCreated)
                    this.BeginInvoke(d, "An unexpected error occurred while trying to load the webSite." + Environment.NewLine + er.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void ucAbout1_eveClicked(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// The about-box constructor never enables this timer; the flag check also keeps it from
        /// closing an about box.
        /// </summary>
        private void timerSplash_Tick(object sender, EventArgs e)
        {
            if (_bShownFromProgram)
            {
                timerSplash.Enabled = false;
                this.Close();
            }
        }

        private void btnCalnoRix_Click(object sender, EventArgs e)
        {
            using (System.Diagnostics.Process p = new System.Diagnostics.Process())
            {
                p.StartInfo.FileName = "iexplore";
                p.StartInfo.Arguments = Properties.Resources.sURLCalnoRix;
                p.Start();
            }
        }

        /// <summary>
        /// Like the table, label and status clicks, any click on the bare form closes it.
        /// </summary>
        private void frmAbout_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            // The status label starts at the base text; each timerChangeStatus tick (500 ms) then
            // adds a dot.
            this.lblStatus.Text = _sText;
            timerChangeStatus.Enabled = true;
            
            // A separate thread lets the UI keep animating while the URL object is built and the
            // page opened.
            Thread oThread = new Thread(this.BuyNowOrBuyFullVersionURL);
            oThread.Start();
        }

        private void tableLayoutPanel1_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Event hookups made here reach only events raised after Load; a credits tick that fires
        /// earlier has no handler attached.
        /// </summary>
        private void frmAbout_Load(object sender, EventArgs e)
        {
            ucAbout1.eveCloseForm += new EventHandler(ucAbout1_eveCloseForm);
            timerCredits.Elapsed += new System.Timers.ElapsedEventHandler(timerCredits_Elapsed);
        }

        /// <summary>
        /// Shown and hidden buttons share cells of the table. Mono's TableLayoutPanel, unlike .NET's, gives a hidden
        /// control a cell too, in Controls order, moving the shown one to a free cell (Set License and Buy Full
        /// Version ended in the top row, 274 pixels high): the shown buttons go first.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // The list is copied first because SetChildIndex reorders the collection being walked.
            foreach (Control oControl in new System.Collections.ArrayList(this.tableLayoutPanel1.Controls))
                if (oControl is DevComponents.DotNetBar.ButtonX && oControl.Visible)
                    this.tableLayoutPanel1.Controls.SetChildIndex(oControl, 0);
            base.OnShown(e);
        }

        /// <summary>
        /// Raised on a thread-pool thread, so the scroll step is queued to the UI thread. Ticks
        /// before the handle exists, or after it is destroyed, are skipped; the catch also covers
        /// the handle going away between the check and BeginInvoke.
        /// </summary>
        private void timerCredits_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new dlgTimerCredit(this.TimerCreditsAsync));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised by ucAbout1 and attached in frmAbout_Load.
        /// </summary>
        private void ucAbout1_eveCloseForm(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                // Any error from GoToWebSite is shown here with the resource message prefix.
                this.GoToWebSite();
            }
            catch (Exception er)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(this, Properties.Resources.sErrorCouldntLoadCalnoRixSite + Environment.NewLine + er.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnGoToWebSite_Click_1(object sender, EventArgs e)
        {
            this.GoToWebSite();
        }

        private void btnBuyFullVersion_Click(object sender, EventArgs e)
        {
            lblStatus.Text = _sText;
            timerChangeStatus.Enabled = true;

            Thread oThread = new Thread(this.BuyNowOrBuyFullVersionURL);
            oThread.Start();
        }

        private void btnSetLicense_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
                // Success needs both the global license status and a matching product license;
                // otherwise the user sees the load-failure message.
                _oProductLicense.SetLicense();

                if (License.Status.Licensed && _oProductLicense.bIsLicenseMatch)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(this, "License has set succesfully!", "License set", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(this, "Couldn't load license file", "License set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception er)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(this, "An unexpected error occurred while trying to add license." + Environment.NewLine + er.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnFeedBack_Click(object sender, EventArgs e)
        {
            lblStatus.Text = _sText;
            timerChangeStatus.Enabled = true;

            // Uses the same worker-thread and status-animation pattern as the buy buttons.
            Thread oThread = new Thread(this.GoToFeedBackPage);
            oThread.Start();
        }

        private void timerChangeStatus_Tick(object sender, EventArgs e)
        {
            // The base text ends in one dot, so the label cycles: 1 dot, 2, 3, 4, 5, then reset to
            // the base plus one dot, giving 2 again. This literal must match _sText with four
            // extra dots, or the reset never happens.
            if (lblStatus.Text == "Connecting to CalnoRix, please wait.....")
            {
                lblStatus.Text = _sText;
            }
            lblStatus.Text += ".";
        }

        private void lblCredits_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lblCredits_MouseHover_1(object sender, EventArgs e)
        {
            // Hovering pauses the scroll; leaving resumes it.
            this.timerCredits.Enabled = false;
        }

        private void lblCredits_MouseLeave_1(object sender, EventArgs e)
        {
            this.timerCredits.Enabled = true;
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
