using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FendaZa;
using Xunit;
using static DSM.Tests.TestSetup;

// FendaZa's jobs, started from sxProductLicense as the console starts them. The forms run modally on the
// test thread; a timer walks through the steps (each returns true when done) and clicks through BeginInvoke.
public class FendaZaTests
{
    static readonly string sBrowserLog = Path.Combine(Path.GetTempPath(), "fendaza-iexplore.log");

    static FendaZaTests()
    {
        Environment.SetEnvironmentVariable("PATH", Path.Combine(RepoRoot(), "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("IEXPLORE_LOG", sBrowserLog);
    }

    /// <summary>
    /// iBuiltDaysAgo moves the build date back from today; for example, 10 gives a build date ten
    /// days ago, which the time-limited cases measure from.
    /// </summary>
    static sxProductLicense Create(e_CalnoRixProducts eProduct, e_EvaluationType eType, int iBuiltDaysAgo = 0) =>
        sxProductLicense.CreateProductLicense(eProduct, eType, null, null, null, DateTime.Today.AddDays(-iBuiltDaysAgo), false, false);

    /// <summary>
    /// A form that exists but is not visible yet counts as not open, so the step returns false and
    /// is tried again on the next tick.
    /// </summary>
    static Form Open(string sName) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == sName && f.Visible);
    /// <summary>
    /// The message box is found by its runtime type name because that class is never referenced
    /// directly here.
    /// </summary>
    static Form MessageBoxOpen() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
    /// <summary>
    /// Searches all nested controls; First throws when nothing matches, and Run reports that as a
    /// step failure.
    /// </summary>
    static Control Ctl(Control oRoot, string sName) => oRoot.Controls.Find(sName, true).First();
    /// <summary>
    /// The click is posted rather than made directly, so the tick handler returns first; a click
    /// that opens another modal dialog would otherwise block inside the handler and no later step
    /// could run.
    /// </summary>
    static void Click(Control oButton) => oButton.BeginInvoke((Action)(() => ((Button)oButton).PerformClick()));
    static string Browser() => File.Exists(sBrowserLog) ? File.ReadAllText(sBrowserLog) : "";

    // The browser stand-in is a separate process: wait a little for its line.
    static string Browser(string sAddress)
    {
        // Polls at most 50 times, 100 ms apart (about 5 s), then returns whatever has been logged,
        // so the caller's assertion reports an address that never arrived.
        for (int i = 0; i < 50 && !Browser().Contains(sAddress); i++) System.Threading.Thread.Sleep(100);
        return Browser();
    }

    /// <summary>
    /// show must open the modal form; arrSteps are taken strictly in the order given.
    /// </summary>
    static void Run(Action show, params Func<bool>[] arrSteps)
    {
        var qSteps = new Queue<Func<bool>>(arrSteps);
        // After 40 seconds every open form is closed, so show() returns instead of leaving the
        // test hanging.
        DateTime dtEnd = DateTime.Now.AddSeconds(40);
        // A WinForms timer ticks on the UI thread even inside the modal loop that show() starts,
        // which lets steps read and change controls directly.
        var oTimer = new Timer { Interval = 100 };
        Exception oFailure = null;
        oTimer.Tick += (s, e) =>
        {
            // One tick runs as many steps as return true; the first false stops the run until the
            // next tick. If a step throws, the first failure is kept and the deadline is set to
            // the past, so the check below closes every form at once.
            try { while (qSteps.Count > 0 && qSteps.Peek()()) qSteps.Dequeue(); }
            catch (Exception ex) { oFailure = oFailure ?? ex; dtEnd = DateTime.MinValue; }
            // The list is copied before closing because each Close changes Application.OpenForms.
            if (DateTime.Now > dtEnd)
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        };
        // Clearing the log before the timer starts stops addresses from an earlier run from
        // satisfying a browser step.
        File.Delete(sBrowserLog);
        oTimer.Start();
        // show() returns only once its form has closed; the finally block disposes the timer even
        // if show() throws, so no ticks reach the next test.
        try { show(); } finally { oTimer.Dispose(); }
        // Failures raised inside the tick are rethrown here on the test thread so that xUnit
        // reports them.
        if (oFailure != null) throw oFailure;
        // A step still queued means the form closed, for example at the deadline, before the
        // script reached its end.
        Assert.Empty(qSteps);
    }

    [Fact]
    public void Licence_state_is_never_licensed_and_a_chosen_file_leaves_it_so()
    {
        var oLicense = Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS);
        Assert.False(oLicense.bIsLicensed);
        Assert.NotNull(oLicense.oLicenseData);
        Assert.True(oLicense.bLaunchConsole);

        // The file's text is not a licence, so loading it must fail.
        string sFile = Path.GetTempFileName();
        File.WriteAllText(sFile, "a licence file");
        string sMessage = null;
        // ShowEvaluationForm returns true here because this evaluation is not expired and Continue
        // is chosen at the end.
        Run(() => Assert.True(oLicense.ShowEvaluationForm()),
            () => { if (Open("frmEvaluation") == null) return false; Click(Ctl(Open("frmEvaluation"), "btnSetLicense")); return true; },
            () =>
            {
                // The open-file dialog is found by its caption.
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Set License");
                if (d == null) return false;
                // The first editable combo box is taken to be the dialog's file-name entry.
                AllControls(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sFile;
                // The '&' mnemonic marker is stripped before the button text is compared.
                Click(AllControls(d).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open"));
                return true;
            },
            () => { Form m = MessageBoxOpen(); if (m == null) return false; sMessage = MessageText(m); m.Close(); return true; },
            () => { Click(Ctl(Open("frmEvaluation"), "btnContinue")); return true; });
        // The failed load is reported in a message box, and the licence stays unlicensed.
        Assert.Equal("Couldn't load license file", sMessage);
        Assert.False(oLicense.bIsLicensed);
    }

    /// <summary>
    /// Walks the control tree depth-first, each control followed by all of its descendants;
    /// Controls alone holds only direct children.
    /// </summary>
    static IEnumerable<Control> AllControls(Control oRoot) =>
        oRoot.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    [Fact]
    public void Licence_values_follow_the_evaluation_type_and_build_date()
    {
        // A beta built 10 days ago expires 80 days from today, which is 90 days after its build
        // date.
        var oBeta = Create(e_CalnoRixProducts.DSM, e_EvaluationType.BETA, 10);
        Assert.Equal(DateTime.Today.AddDays(80), oBeta.dtExpiredDateForBeta);
        Assert.Equal(80, oBeta.iEvalDaysLeft);
        Assert.True(oBeta.bLaunchConsole);

        // A time-limited evaluation built 10 days ago has 20 days left, which is 30 days from the
        // build date.
        var oTime = Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_TIME, 10);
        Assert.Equal(20, oTime.iEvalDaysLeft);
        Assert.True(oTime.bLaunchConsole);

        // At 31 days the days left stop at 0 rather than going negative, and the console is not
        // launched.
        var oExpired = Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_TIME_AND_FUNCTIONS, 31);
        Assert.Equal(0, oExpired.iEvalDaysLeft);
        Assert.False(oExpired.bLaunchConsole);

        // Freeware launches whatever its age; the not-evaluated type does not launch.
        Assert.True(Create(e_CalnoRixProducts.DSM, e_EvaluationType.FREEWARE, 1000).bLaunchConsole);
        Assert.False(Create(e_CalnoRixProducts.DSM, e_EvaluationType.NOT_EVALUATED).bLaunchConsole);
    }

    [Fact]
    public void Catalogue_entry_found_missing_or_empty_falls_back_to_the_site()
    {
        var oXml = new sxProductXML();
        // Init takes the product's numeric id as a string, and the same object is initialised
        // again below for other products.
        oXml.Init(((int)e_CalnoRixProducts.DSM).ToString());
        Assert.Equal("http://www.calnorix.example/products/dsm/buy", oXml.sBuyNowURL);

        // This product's entry is present but empty, so both of its addresses fall back to the
        // site resource.
        oXml.Init(((int)e_CalnoRixProducts.GPRemover).ToString());
        Assert.Equal(FendaZa.Properties.Resources.sURLCalnoRix, oXml.sBuyNowURL);
        Assert.Equal(FendaZa.Properties.Resources.sURLCalnoRix, oXml.sReleaseNotesURL);

        // This product has no entry at all, and Init throws instead of falling back.
        var ex = Assert.Throws<Exception>(() => oXml.Init(((int)e_CalnoRixProducts.RegMaster).ToString()));
        Assert.Contains("XML node is null", ex.Message);
    }

    [Fact]
    public void Expired_evaluation_gate_buys_through_the_browser_and_close_ends_the_application()
    {
        // Built 40 days ago, past the 30-day period, so ShowEvaluationForm returns false.
        var oLicense = Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_TIME, 40);
        Form oForm = null;
        Run(() => Assert.False(oLicense.ShowEvaluationForm()),
            () => { oForm = Open("frmEvaluation"); if (oForm == null) return false; Click(Ctl(oForm, "btnBuyNow")); return true; },
            () => Browser().Contains("http://www.calnorix.example/products/dsm/buy"),
            () => Ctl(oForm, "lblMessage").Text == FendaZa.Properties.Resources.sEvaluationIsExpired && Ctl(oForm, "btnClose").Enabled,
            () =>
            {
                Assert.False(Ctl(oForm, "btnContinue").Visible);
                Click(Ctl(oForm, "btnClose"));
                return true;
            });
        // Closing the expired gate sets bEvalFormClosed.
        Assert.True(oLicense.bEvalFormClosed);
    }

    [Fact]
    public void Evaluation_gate_reports_a_product_missing_from_the_catalogue_and_continues()
    {
        var oLicense = Create(e_CalnoRixProducts.RegMaster, e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS);
        string sMessage = null;
        // Buying the full version looks up the catalogue; the missing entry is reported in a
        // message box and the form can still continue.
        Run(() => Assert.True(oLicense.ShowEvaluationForm()),
            () => { if (Open("frmEvaluation") == null) return false; Click(Ctl(Open("frmEvaluation"), "btnBuyFullVersion")); return true; },
            () => { Form m = MessageBoxOpen(); if (m == null) return false; sMessage = MessageText(m); m.Close(); return true; },
            () => { if (!Ctl(Open("frmEvaluation"), "btnContinue").Enabled) return false; Click(Ctl(Open("frmEvaluation"), "btnContinue")); return true; });
        Assert.Contains("XML node is null", sMessage);
        // No browser was launched, so the log that Run deleted is still absent.
        Assert.Equal("", Browser());
    }

    [Fact]
    public void Splash_closes_itself_and_About_shows_the_product_and_opens_the_site()
    {
        // Called outside Run, with no step to close anything, so the test can only go on if this
        // call returns by itself.
        sxProductLicense.CreateProductLicense(e_CalnoRixProducts.DSM, e_EvaluationType.BETA, null, null, null, DateTime.Today, true, false);

        var oLicense = Create(e_CalnoRixProducts.DSM, e_EvaluationType.BETA);
        Run(oLicense.ShowAboutForm,
            () =>
            {
                Form f = Open("frmAbout");
                if (f == null) return false;
                // The About control shows the product name and a version that contains the test
                // host's ProductVersion.
                Assert.Equal("DSM", ((ucAbout)Ctl(f, "ucAbout1")).sProductName);
                Assert.Contains(Application.ProductVersion, ((ucAbout)Ctl(f, "ucAbout1")).sVersion);
                Assert.Equal(FendaZa.Properties.Resources.sCredits, Ctl(f, "lblCredits").Text);
                // Buy Now is hidden on the About box for this beta licence.
                Assert.False(Ctl(f, "btnBuyNow").Visible);
                Click(Ctl(f, "btnGoToWebSite"));
                return true;
            });
        // The site address is checked after Run returns, so Browser waits for the separate process
        // to write it.
        Assert.Contains(FendaZa.Properties.Resources.sURLCalnoRix, Browser(FendaZa.Properties.Resources.sURLCalnoRix));

        // Feedback (a worker thread) that ends after the About box was closed has no box left to report to.
        using (var oAbout = new frmAbout(null, oLicense, e_CalnoRixProducts.DSM, ""))
        {
            // The box is shown and closed before the private feedback method is invoked by
            // reflection, matching a feedback worker that finishes late.
            oAbout.Show();
            oAbout.Close();
            typeof(frmAbout).GetMethod("GoToFeedBackPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(oAbout, null);
        }
        Assert.Contains("dsm/feedback", Browser("dsm/feedback"));
    }

    [Fact]
    public void Update_check_says_up_to_date_or_offers_the_download_and_keeps_its_flags()
    {
        // Passing false means no exception if the key is missing; removing it makes the checkbox
        // start from its default.
        Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\CalnoRix\Announcement", false);
        Form oForm = null;
        // The catalogue's 2.0.0.0 is older than the running test host (15.0.0.0), though later as text.
        Run(Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS).ShowUpdateForm,
            () =>
            {
                oForm = Open("frmUpdate");
                if (oForm == null) return false;
                ((CheckBox)Ctl(oForm, "checkBoxXDisable_1")).Checked = false;
                Click(Ctl(oForm, "btnUpdate"));
                return true;
            },
            () => Ctl(oForm, "lblUpdateStatus").Text == FendaZa.Properties.Resources.sProductIsUpToDate,
            () => { oForm.Close(); return true; });

        string sMessage = null;
        // The second product's catalogue entry is newer, so clicking Update brings up a message
        // box offering the download.
        Run(Create(e_CalnoRixProducts.RunAsGUI, e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS).ShowUpdateForm,
            () =>
            {
                oForm = Open("frmUpdate");
                if (oForm == null) return false;
                // The checkbox unchecked on the first form is still unchecked on this new form.
                Assert.False(((CheckBox)Ctl(oForm, "checkBoxXDisable_1")).Checked);
                Click(Ctl(oForm, "btnUpdate"));
                return true;
            },
            () =>
            {
                Form m = MessageBoxOpen();
                if (m == null) return false;
                sMessage = MessageText(m);
                // Answering OK opens the download page in the browser.
                Click(AllControls(m).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK"));
                return true;
            });
        Assert.Contains("A new version", sMessage);
        Assert.Contains("http://www.calnorix.example/products/runasgui/download", Browser("runasgui/download"));

        Run(Create(e_CalnoRixProducts.DSM, e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS).ShowUpdateForm,
            () => { oForm = Open("frmUpdate"); if (oForm == null) return false; Click(Ctl(oForm, "btnReleaseNotess")); return true; });
        Assert.Contains("http://www.calnorix.example/products/dsm/releasenotes", Browser("dsm/releasenotes"));
    }
}
