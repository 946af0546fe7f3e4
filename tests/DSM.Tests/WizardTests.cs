using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DSM.Console.DLL;
using DSM.Core;
using DSM.Wizard.DLL;
using Xunit;
using static DSM.Tests.TestSetup;

namespace DSM.Tests {
	/// <summary>
	/// The configuration wizard (frmSidMonitor), the settings dialog (frmSettings) and their pages, driven through their
	/// own buttons on the stand-in network file and the SQL Server stand-in (stubs/start-sql.sh).
	/// </summary>
	public class WizardTests {
		#region Set-up
		/// <summary>A wizard manager whose connection is stored and whose database holds corp.test as selected.</summary>
		static sxDSMManager Configured() {
			// Starts from a fresh network file, so corp.test and branch.test are the only domains.
			NewNetwork();
			var oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
			// The connection string is stored encrypted in the registry, where the forms under
			// test read it.
			oManager.sConnectionString = oManager.oSEncryptor.Encrypt(CONNECTION);
			oManager.WriteConnectionInReg(oManager.sConnectionString);
			oManager.CreateOSqlOsettingsObjs();
			sxDSMDataBase.CreateDB(oManager);
			// corp.test is stored selected with impersonation credentials; branch.test is stored
			// unselected.
			sxDSMDataBase.SetDomainsTemp(oManager, "corp.test", true, @"CORP\jdoe", "Jdoe!Pass3", true);
			sxDSMDataBase.SetDomainsTemp(oManager, "branch.test", false, "", "", false);
			// The rows are written to the temp domain table first and then copied into tblDomains.
			sxDSMDataBase.CopyTblDomains(CONNECTION);
			// Only the first two intervals are set; the third stays empty.
			sxDSMDataBase.SetIntervalTemp(CONNECTION, "02:00", "14:30");
			// This stored procedure copies the temp interval values into tblSettings.
			sxDSMDataBase.ExecEncryptNonQuery(oManager, "usp_CopyTempToTblSettings", null);
			return oManager;
		}

		/// <summary>
		/// Single fails when the name matches no control or more than one; DoEvents lets messages
		/// posted by the click run before the caller asserts.
		/// </summary>
		static void Click(Control oRoot, string sName) {
			((Button)oRoot.Controls.Find(sName, true).Single()).PerformClick();
			Application.DoEvents();
		}

		/// <summary>Answers every message box with fnAnswer(text) and fills the connection dialog with sConnection;
		/// the texts shown are collected.</summary>
		internal sealed class Answerer : IDisposable {
			/// <summary>
			/// A WinForms timer ticks on the UI thread even inside the modal loop of a box opened
			/// by PerformClick, which is what lets it answer that box.
			/// </summary>
			readonly Timer _oTimer = new Timer { Interval = 200 };
			public readonly List<string> lTexts = new List<string>();
			/// <summary>
			/// By default every message box is answered OK.
			/// </summary>
			public Func<string, DialogResult> fnAnswer = s => DialogResult.OK;
			public string sConnection;

			public Answerer() {
				_oTimer.Tick += delegate {
					// The list is copied because setting DialogResult closes forms and so changes
					// OpenForms.
					foreach (Form oForm in Application.OpenForms.Cast<Form>().ToList()) {
						if (!oForm.Visible) continue;
						if (oForm.GetType().Name == "MessageBoxForm") {
							string sText = MessageText(oForm);
							lTexts.Add(sText);
							// Setting DialogResult on a modal form ends its ShowDialog call with
							// that result.
							oForm.DialogResult = fnAnswer(sText);
						} else if (oForm.GetType().Name == "SQL_Connection_Dialog") {
							// The connection dialog's type is matched only by name, so
							// ConnectionString is set through reflection.
							oForm.GetType().GetProperty("ConnectionString").SetValue(oForm, sConnection);
							oForm.DialogResult = DialogResult.OK;
						}
					}
				};
				_oTimer.Start();
			}

			public void Dispose() {
				_oTimer.Dispose();
			}
		}

		/// <summary>
		/// Processes messages for about 300 ms, sleeping 20 ms between rounds.
		/// </summary>
		static void Pump() {
			var oWatch = Stopwatch.StartNew();
			while (oWatch.ElapsedMilliseconds < 300) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		static List<Dictionary<string, object>> Rows(string sTable) {
			var lRows = new List<Dictionary<string, object>>();
			using (var oCon = new SqlConnection(CONNECTION))
			using (var oCmd = new SqlCommand("SELECT * FROM " + sTable, oCon)) {
				oCon.Open();
				using (var oReader = oCmd.ExecuteReader()) {
					while (oReader.Read()) {
						// Column names are looked up case-insensitively.
						var dictRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
						// A null column is stored as DBNull.
						for (int i = 0; i < oReader.FieldCount; i++) dictRow[oReader.GetName(i)] = oReader.GetValue(i);
						lRows.Add(dictRow);
					}
				}
			}
			return lRows;
		}

		static Dictionary<string, object> Domain(string sTable, string sName) {
			// Throws unless exactly one row has that domain name.
			return Rows(sTable).Single(r => (string)r["DomainName"] == sName);
		}

		static string Setting(string sTable, string sName) {
			var oRow = Rows(sTable).SingleOrDefault(r => (string)r["SettingName"] == sName);
			// Returns null when the setting has no row; a DBNull value becomes an empty string
			// through Convert.ToString.
			return oRow == null ? null : Convert.ToString(oRow["SettingValue"]);
		}

		static void SetCredentials(ucPageImpersonate oPage, string sUser, string sPassword, string sConfirm) {
			Field<TextBox>(oPage, "txtUser").Text = sUser;
			Field<TextBox>(oPage, "txtPassword").Text = sPassword;
			// The confirmation box is set separately, so mismatched entries can be tested.
			Field<TextBox>(oPage, "txtConfirm").Text = sConfirm;
		}
		#endregion

		#region Jobs
		[Fact]
		public void WizardFromWelcomeStoresTheChosenDomainsAndRunTimes() {
			NewNetwork();
			// With no stored connection the wizard starts at its welcome page, and the connection
			// dialog is filled with SERVER, which names no database.
			SetReg("ConnectionString", null);
			using (var oAnswer = new Answerer { sConnection = SERVER, fnAnswer = s => DialogResult.Yes })
			using (var oForm = new frmSidMonitor()) {
				oForm.Show();
				var oWizard = Field<DevComponents.DotNetBar.Wizard>(oForm, "wizardPage");
				Click(oWizard, "buttonNext");
				Assert.Same(Field<WizardPage>(oForm, "wizardPageConnection"), oWizard.SelectedPage);
				var oConnection = Field<ucPageConnection>(oForm, "ucPageConnection1");
				string sShown = Field<TextBox>(oConnection, "txtConnectionString").Text;
				// The connection string is shown with the password masked, never in clear text.
				Assert.Contains("<Password>", sShown);
				Assert.DoesNotContain("Password=x", sShown);
				Click(oConnection, "btnTestConnection");
				Assert.Equal("Connection succeeded.", Field<Label>(oConnection, "lblStatus").Text);

				// Two Next clicks move from the connection page to the domains page.
				Click(oWizard, "buttonNext");
				Click(oWizard, "buttonNext");
				Assert.Same(Field<WizardPage>(oForm, "wizardPageDomains"), oWizard.SelectedPage);
				var clbDomains = Field<CheckedListBox>(Field<ucPageDomains>(oForm, "ucPageDomains1"), "clbDomains");
				// The domains are listed in the same order as in the network file.
				Assert.Equal(new[] { "corp.test", "branch.test" }, clbDomains.Items.Cast<CalnoRix.DS.dsDomain>().Select(d => d.DomainName));
				clbDomains.SetItemChecked(0, true);
				clbDomains.SetItemChecked(1, true);
				Click(oWizard, "buttonNext");

				var oCredentials = Field<ucPageImpersonate>(oForm, "ucPageImpersonate1");
				Assert.Equal("corp.test", Field<Label>(oCredentials, "lblDomain").Text);
				// A confirmation that does not match the password is refused, and the page stays
				// on corp.test.
				SetCredentials(oCredentials, @"CORP\jdoe", "Jdoe!Pass3", "wrong");
				Click(oWizard, "buttonNext");
				// An unknown user with a matching confirmation is refused as well.
				SetCredentials(oCredentials, @"CORP\nobody", "Jdoe!Pass3", "Jdoe!Pass3");
				Click(oWizard, "buttonNext");
				// The first text is a question raised earlier in the walk, which was answered Yes.
				Assert.Equal(new[] { "Configuration does not meet Service requirements; Do you want to run Settings now ?", "User Password is incorect", "Username does not match password" }, oAnswer.lTexts);
				SetCredentials(oCredentials, @"CORP\jdoe", "Jdoe!Pass3", "Jdoe!Pass3");
				Click(oWizard, "buttonNext");
				// Valid credentials move the wizard on to the next selected domain.
				Assert.Equal("branch.test", Field<Label>(oCredentials, "lblDomain").Text);
				// Removing the domain here unchecks it on the domains page.
				Field<CheckBox>(oCredentials, "chkSelected").Checked = false;
				Assert.False(clbDomains.GetItemChecked(1));
				// With no selected domain left, Next goes to the finish page.
				Click(oWizard, "buttonNext");
				Assert.Same(Field<WizardPage>(oForm, "wizardPageFinish"), oWizard.SelectedPage);

				var oSchedule = Field<ucPageSchedule>(oForm, "ucPageSchedule1");
				Field<ucSchedule>(oSchedule, "ucSchedule1").sText = "06:15";
				Field<ucSchedule>(oSchedule, "ucSchedule2").sText = "18:45";
				// An out-of-range third time blocks Finish, and the form stays open.
				Field<ucSchedule>(oSchedule, "ucSchedule3").sText = "25:99";
				Click(oWizard, "buttonFinish");
				Assert.Equal("The time: 25:99 is not valid.", oAnswer.lTexts.Last());
				Assert.True(oForm.Visible);
				// Unchecking the third row leaves it out of the saved settings.
				Field<ucSchedule>(oSchedule, "ucSchedule3").bIsChecked = false;
				Click(oWizard, "buttonFinish");
				Assert.True(oForm.IsDisposed || !oForm.Visible);
			}
			// A new manager is created here only to use its encryptor when decrypting the stored
			// password.
			var oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
			// Both the temp table and the final table must hold the same values.
			foreach (string sTable in new[] { "tblDomains", "tblDomainsTemp" }) {
				var oCorp = Domain(sTable, "corp.test");
				Assert.Equal(new object[] { true, true, @"CORP\jdoe" }, new[] { Convert.ToBoolean(oCorp["Selected"]), Convert.ToBoolean(oCorp["Impersonated"]), oCorp["UserName"] });
				// The password is stored encrypted, yet decrypts back to what was typed.
				Assert.NotEqual("Jdoe!Pass3", oCorp["Password"]);
				Assert.Equal("Jdoe!Pass3", oManager.oSEncryptor.Decrypt((string)oCorp["Password"]));
				var oBranch = Domain(sTable, "branch.test");
				Assert.False(Convert.ToBoolean(oBranch["Selected"]) || Convert.ToBoolean(oBranch["Impersonated"]));
			}
			// The unchecked third row leaves no Interval3 setting, so Setting returns null.
			Assert.Equal(new[] { "06:15", "18:45", null }, new[] { "Interval1", "Interval2", "Interval3" }.Select(s => Setting("tblSettings", s)));
		}

		[Fact]
		public void InstallerWizardOpensOnTheDomainsPageWithTheStoredConnection() {
			Configured();
			using (var oAnswer = new Answerer())
			using (var oForm = new frmSidMonitor(true)) {
				oForm.Show();
				// Pump lets the load-time work finish before the page is checked.
				Pump();
				Assert.Same(Field<WizardPage>(oForm, "wizardPageDomains"), Field<DevComponents.DotNetBar.Wizard>(oForm, "wizardPage").SelectedPage);
				var clbDomains = Field<CheckedListBox>(Field<ucPageDomains>(oForm, "ucPageDomains1"), "clbDomains");
				// The checked states come from the selection stored in the database.
				Assert.True(clbDomains.GetItemChecked(0));
				Assert.False(clbDomains.GetItemChecked(1));
				Assert.Empty(oAnswer.lTexts);
			}
		}

		[Fact]
		public void SettingsDialogShowsAndSavesTheStoredValues() {
			Configured();
			// This manager reads its connection string from the registry entry that Configured
			// wrote.
			var oManager = new sxDSMManager(null, e_ApplicationType.Console);
			oManager.SetConnectionStringFromReg();
			oManager.CreateOSqlOsettingsObjs();
			oManager.oDSMService.IsServiceRun();
			using (var oAnswer = new Answerer())
			using (var oForm = new frmSettings(oManager, oManager.oDSMService.oService)) {
				oForm.Show();
				var oSchedule = Field<ucPageSchedule>(oForm, "ucPageSchedule1");
				// The two intervals stored by Configured are shown in order.
				Assert.Equal(new[] { "02:00", "14:30" }, oSchedule.sIntervals);
				Field<ucSchedule>(oSchedule, "ucSchedule2").sText = "19:05";
				Click(oForm, "btnPageDomains");
				var oTabs = Field<ucTabsDomains>(oForm, "ucTabsDomains1");
				// _lPages holds one credentials page per domain, and corp.test comes first.
				var lPages = Field<List<ucPageImpersonate>>(oTabs, "_lPages");
				Assert.Equal(@"CORP\jdoe", lPages[0].sUserName);
				SetCredentials(lPages[0], @"CORP\Administrator", "Corp!Admin1", "Corp!Admin1");
				Click(oForm, "btnSaveClose");
				Pump();
				// A successful save raises no message box.
				Assert.Empty(oAnswer.lTexts);
			}
			Assert.Equal("19:05", Setting("tblSettings", "Interval2"));
			var oCorp = Domain("tblDomains", "corp.test");
			Assert.Equal(@"CORP\Administrator", oCorp["UserName"]);
			Assert.Equal("Corp!Admin1", oManager.oSEncryptor.Decrypt((string)oCorp["Password"]));

			// A save that fails keeps the form open, and Exit still asks.
			using (var oConn = new SqlConnection(CONNECTION)) {
				oConn.Open();
				// Dropping this procedure makes the next save fail.
				new SqlCommand("DROP PROCEDURE usp_SetInterval", oConn).ExecuteNonQuery();
			}
			// Every box is answered Cancel, including the exit confirmation below.
			using (var oAnswer = new Answerer { fnAnswer = s => DialogResult.Cancel })
			using (var oForm = new frmSettings(oManager, null)) {
				oForm.Show();
				Click(oForm, "btnSaveClose");
				Pump();
				// The failed save reports exactly one error message.
				Assert.StartsWith("Error saving Setting", Assert.Single(oAnswer.lTexts));
				Assert.True(oForm.Visible);
				// Exit asks for confirmation, and answering Cancel keeps the form open and not
				// disposed.
				Click(oForm, "btnExitNotSave");
				Pump();
				Assert.Equal("Are you sure you want to cancel changes?", oAnswer.lTexts.Last());
				Assert.False(oForm.IsDisposed);
			}
		}

		[Fact]
		public void ScheduleRowEnablesClearsAndShowsItsTime() {
			using (var oRow = new ucSchedule()) {
				var chkRow = Field<CheckBox>(oRow, "chkSchedule1");
				var mtxtTime = Field<Control>(oRow, "mtxtTime");
				// Checking the row enables its time box.
				chkRow.Checked = true;
				Assert.True(mtxtTime.Enabled);
				mtxtTime.Text = "07:45";
				chkRow.Checked = false;
				Assert.False(mtxtTime.Enabled);
				// Unchecking clears the time; only the mask's spaces and ':' remain, which Trim
				// removes.
				Assert.Equal("", oRow.sText.Trim(' ', ':'));
				// Init with a time that includes seconds checks the row and shows hours and
				// minutes only, so "14:30:00" becomes "14:30".
				oRow.Init("14:30:00");
				Assert.True(chkRow.Checked);
				Assert.Equal("14:30", oRow.sText);
			}
		}
		#endregion

		#region Page rules
		[Fact]
		public void CredentialsPageMovesItsDomainBetweenTheLists() {
			NewNetwork();
			var oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
			var oDomain = new sxDSMDomain(oManager, "branch.test", true, false);
			var lRaised = new List<string>();
			using (var oPage = new ucPageImpersonate()) {
				oPage.Init(oDomain, oManager);
				oPage.eveAddRemoveDomain += (s, e) => lRaised.Add("move " + e.oDomain.sDomainName + " " + e.oDomain.bIsSelected);
				oPage.eveChangeSelection += (s, e) => lRaised.Add("select " + e.sDomain + " " + e.bIsSelected);
				// Each change of bIsSelected raises the move event before the selection event, and
				// both carry the new state.
				oPage.bIsSelected = false;
				oPage.bIsSelected = true;
			}
			Assert.Equal(new[] { "move branch.test False", "select branch.test False", "move branch.test True", "select branch.test True" }, lRaised);
		}
		#endregion
	}
}
