/*
 * Drives the console's main window end to end. Each test first fills a newly created database by
 * running the service's discovery (Discovered), then opens frmMain the way the program does. Its
 * grid and status label are read through private fields by name, and its click handlers are called
 * by reflection. Forms that a handler opens are caught by a WinForms Timer polling
 * Application.OpenForms, and slow work is awaited with Until, which pumps messages. Results are
 * checked three ways: in the grid, in the network file named by DSM_NETWORK_FILE, and in the
 * machine rows a separate service manager reads from the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DSM.Console;
using DSM.Core;
using DSM.Service;
using Xunit;
using static DSM.Tests.TestSetup;

namespace DSM.Tests {
	/// <summary>
	/// The DSM Console's jobs, through its main window on a database the service side has discovered from a copy of
	/// the stand-in network file (stubs/network.xml), with the SQL Server stand-in (stubs/start-sql.sh) behind it.
	/// </summary>
	public class ConsoleTests {
		#region Set-up
		/// <summary>A fresh copy of the network file (with arrExtra computers added to corp.test), an empty database
		/// whose two domains are selected, and the discovery the service runs.</summary>
		static void Discovered(params XElement[] arrExtra) {
			// The returned manager is dropped; only the rows its discovery writes matter, since
			// the console later reads the database on its own.
			NewServiceDataBase(arrExtra).DiscoverSids();
		}

		static XElement Computer(string sName, string sAddress, string sSid) {
			// Every call makes a new random susClientId, so computers built here can only be
			// duplicates of others by machineSid, never by SUS id.
			return new XElement("computer", new XAttribute("name", sName), new XAttribute("os", "Windows XP Professional"),
				new XAttribute("servicePack", "Service Pack 3"), new XAttribute("machineSid", sSid),
				new XAttribute("susClientId", Guid.NewGuid().ToString()), new XAttribute("address", sAddress));
		}

		/// <summary>The console as Program starts it, its window shown (the Load takes the stored connection and binds
		/// all machines).</summary>
		static frmMain OpenConsole() {
			// Show followed by DoEvents lets the Load handler run and bind the grid before any
			// assertion reads it.
			var oForm = new frmMain(new sxDSMManager(new sxDSMEventLogManager(), e_ApplicationType.Console));
			oForm.Show();
			Application.DoEvents();
			return oForm;
		}

		static DataGridView Grid(frmMain oForm) {
			// The grid is fetched by its private field name, so renaming dgvMachines in the form
			// breaks every test here.
			return Field<DataGridView>(oForm, "dgvMachines");
		}

		static string Status(frmMain oForm) {
			return Field<Control>(oForm, "lblStatus").Text;
		}

		static List<string> Names(frmMain oForm) {
			// Sorted so that comparisons with expected arrays do not depend on the order the grid
			// shows rows in.
			return Grid(oForm).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["sComputerNameDataGridViewTextBoxColumn"].Value).OrderBy(s => s).ToList();
		}

		static DataGridViewRow Row(frmMain oForm, string sName) {
			// Single throws when the name is missing or appears twice, so either case fails the
			// calling test.
			return Grid(oForm).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["sComputerNameDataGridViewTextBoxColumn"].Value == sName);
		}

		static void Select(frmMain oForm, string sName) {
			// Clearing first makes the named row the only selected one, because DeleteSelected and
			// RediscoverSelected act on the whole selection.
			Grid(oForm).ClearSelection();
			Row(oForm, sName).Selected = true;
		}

		static Dictionary<string, DataRow> DatabaseRows() {
			// Read through a new service manager rather than the console's, so assertions see what
			// the database actually holds.
			return MachineRows(ServiceManager());
		}

		/// <summary>Pumps the form's messages until bDone holds (at most two minutes).</summary>
		static bool Until(Func<bool> bDone) {
			// Sleeps 50 ms between checks and pumps messages so that updates posted to the UI
			// thread get applied. The closing call to bDone reports the final state, so a timeout
			// returns false rather than throwing.
			var oWatch = Stopwatch.StartNew();
			while (!bDone() && oWatch.Elapsed < TimeSpan.FromMinutes(2)) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return bDone();
		}

		/// <summary>Once a form of the named type is open, hands it to fnAct; returns whether it was seen.</summary>
		static Func<bool> WhenOpen(string sTypeName, Action<Form> fnAct) {
			bool bSeen = false;
			// A WinForms Timer ticks on the UI thread, also inside a modal message loop, so the
			// form can be found and answered while the call that opened it is still waiting.
			var oTimer = new Timer { Interval = 300 };
			oTimer.Tick += delegate {
				// Matches by type name and Visible, so hidden instances are skipped and the first
				// visible one is used.
				Form oForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == sTypeName && f.Visible);
				if (oForm == null) return;
				// Stopped before fnAct runs, so the action runs only once even if closing the form
				// takes further ticks.
				oTimer.Stop();
				bSeen = true;
				fnAct(oForm);
			};
			oTimer.Start();
			// The caller reads this after the opening call returns to learn whether the form ever
			// appeared.
			return () => bSeen;
		}

		static void Invoke(object oObject, string sMethod) {
			// Handlers get a null sender and EventArgs.Empty. If the handler is renamed, GetMethod
			// returns null and the call throws NullReferenceException.
			oObject.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oObject, new object[] { null, EventArgs.Empty });
		}
		#endregion

		#region Jobs
		[Fact]
		public void StartPassesTheEvaluationGateAndShowsTheDiscoveredMachines() {
			Discovered();
			var oManager = new sxDSMManager(new sxDSMEventLogManager(), e_ApplicationType.Console);
			// A new Console manager has no licence, so the evaluation form is shown before the
			// main window.
			Assert.False(oManager.bIsLicensed);

			// The watcher is armed before ShowEvaluationForm, because that call only returns after
			// Continue has been clicked.
			Func<bool> bGate = WhenOpen("frmEvaluation", f => ((Button)f.Controls.Find("btnContinue", true).Single()).PerformClick());
			Assert.True(oManager.oProductLicense.ShowEvaluationForm());
			Assert.True(bGate());

			using (var oForm = new frmMain(oManager)) {
				oForm.Show();
				Application.DoEvents();
				// The seven computers that the default discovery keeps from the network file,
				// listed in sorted order by Names.
				Assert.Equal(new[] { "BR-PC01", "BR-PC02", "BR-PC03", "CORP-PC01", "CORP-PC02", "CORP-PC03", "CORP-SRV01" }, Names(oForm));
				Assert.Equal("S-1-5-21-3623811015-3361044348-30300820", Row(oForm, "CORP-PC01").Cells["sMachineSidDataGridViewTextBoxColumn"].Value);
			}
		}

		[Fact]
		public void AllOrDuplicatedMachinesWithTheirCountsUnderTheEvaluationCaps() {
			// Four more machines share CORP-PC01's SID: eight duplicated machines, more than the evaluation shows.
			const string SID = "S-1-5-21-3623811015-3361044348-30300820";
			// Worked count: CORP-PC01, CORP-PC02 and the four new computers share one SID (6), and
			// BR-PC01 and BR-PC02 share a SUS id (2), giving 8 duplicated out of 11.
			Discovered(Computer("CORP-PC05", "127.0.0.15", SID), Computer("CORP-PC06", "127.0.0.16", SID),
			           Computer("CORP-PC07", "127.0.0.17", SID), Computer("CORP-PC08", "127.0.0.18", SID));
			using (frmMain oForm = OpenConsole()) {
				Assert.Equal(11, Grid(oForm).Rows.Count);
				// All 11 rows fit under the evaluation cap on the full list.
				Assert.StartsWith("Machines: 11, duplicated: 8. Shown: 11 of 11 (evaluation version).", Status(oForm));

				// The duplicated view is capped at five rows, so only 5 of the 8 are shown.
				Invoke(oForm, "btnDuplicated_Click");
				Assert.Equal(5, Grid(oForm).Rows.Count);
				Assert.StartsWith("Machines: 11, duplicated: 8. Shown: 5 of 8 (evaluation version).", Status(oForm));
				foreach (DataGridViewRow oRow in Grid(oForm).Rows) {
					var oMachine = (sxDSMBindableMachine)oRow.DataBoundItem;
					// No shown row is SID_AND_SUS, because the added computers got random SUS ids;
					// BR- rows match only by SUS id and CORP rows only by SID.
					Assert.Equal(oMachine.sComputerName.StartsWith("BR-") ? sxDSMComputer.e_DuplicationType.SUS_ONLY : sxDSMComputer.e_DuplicationType.SID_ONLY,
					             oRow.Cells["iDupStatusDataGridViewTextBoxColumn"].Value);
					Assert.IsAssignableFrom<System.Drawing.Image>(oRow.Cells["imgDupTypeDataGridViewImageColumn"].Value);
				}
			}
		}

		[Fact]
		public void DeleteRemovesTheMachineFromGridDirectoryAndDatabase() {
			Discovered();
			using (frmMain oForm = OpenConsole()) {
				Select(oForm, "CORP-PC03");
				// DeleteSelected returns the failure messages, so an empty join means the deletion
				// succeeded everywhere.
				Assert.Equal("", string.Join("\n", oForm.DeleteSelected()));

				Assert.DoesNotContain("CORP-PC03", Names(oForm));
				// Goes from 7 to 6 machines; the duplicated count stays at 4 because CORP-PC03 was
				// not a duplicate.
				Assert.StartsWith("Machines: 6, duplicated: 4.", Status(oForm));
				// Searching the quoted name matches it only as a whole attribute value.
				Assert.DoesNotContain("\"CORP-PC03\"", File.ReadAllText(Environment.GetEnvironmentVariable("DSM_NETWORK_FILE")));
				Assert.False(DatabaseRows().ContainsKey("CORP-PC03"));
			}
		}

		[Fact]
		public void RediscoverShowsTheMachinesNewSid() {
			Discovered();
			// The network file is changed after discovery, so only a rediscover can bring the new
			// SID into the grid and database.
			SetComputer("CORP-PC02", "machineSid", "S-1-5-21-111-222-333");

			using (frmMain oForm = OpenConsole()) {
				Select(oForm, "CORP-PC02");
				Assert.Equal("", string.Join("\n", oForm.RediscoverSelected()));
				Assert.Equal("S-1-5-21-111-222-333", Row(oForm, "CORP-PC02").Cells["sMachineSidDataGridViewTextBoxColumn"].Value);
				// CORP-PC01 has lost its only SID partner; of the 4 duplicates only BR-PC01 and
				// BR-PC02 remain, which gives duplicated: 2.
				Assert.Equal(sxDSMComputer.e_DuplicationType.NONE, Row(oForm, "CORP-PC01").Cells["iDupStatusDataGridViewTextBoxColumn"].Value);
				Assert.StartsWith("Machines: 7, duplicated: 2.", Status(oForm));
			}
			// Its SID no longer matches CORP-PC01's: neither is a duplicate now.
			Dictionary<string, DataRow> dictRows = DatabaseRows();
			Assert.Equal("S-1-5-21-111-222-333", dictRows["CORP-PC02"]["MachineSid"]);
			Assert.Equal(0, Convert.ToInt32(dictRows["CORP-PC02"]["DupStatus"]));
			Assert.Equal(0, Convert.ToInt32(dictRows["CORP-PC01"]["DupStatus"]));
		}

		[Fact]
		public void ResolveStepsTheTickedRowToResolved() {
			Discovered();
			// Putting stubs/bin first on PATH makes the tools the resolver runs come from there;
			// DSM_TOOLS_LOG gives them a unique log file that is checked afterwards.
			string sBin = Path.Combine(RepoRoot(), "stubs", "bin");
			string sPath = Environment.GetEnvironmentVariable("PATH");
			string sLog = Path.Combine(Path.GetTempPath(), "dsm-tools-" + Path.GetRandomFileName() + ".log");
			Environment.SetEnvironmentVariable("PATH", sBin + Path.PathSeparator + sPath);
			Environment.SetEnvironmentVariable("DSM_TOOLS_LOG", sLog);
			try {
				using (frmMain oForm = OpenConsole()) {
					// Switches to the duplicated view first, where CORP-PC01's row and its tick
					// box are shown.
					Invoke(oForm, "btnDuplicated_Click");
					DataGridViewRow oRow = Row(oForm, "CORP-PC01");
					oRow.Cells["bSelectedForChangeSidDataGridViewCheckBoxColumn"].Value = true;
					// Each step's status, as the machine raises eveRefresh for it (the grid may skip a fast step).
					var lstSteps = new List<string>();
					var oMachine = (sxDSMBindableMachine)oRow.DataBoundItem;
					// eveRefresh can be raised off the UI thread, so the list is locked both here
					// and when read in Until.
					oMachine.eveRefresh += (o, e) => { lock (lstSteps) lstSteps.Add(oMachine.sStatusAfterChangingSid); };

					// ResolveTicked returns how many ticked rows it started on: here just the one.
					Assert.Equal(1, oForm.ResolveTicked());
					// On timeout, the assertion message lists every status seen so far.
					Assert.True(Until(() => { lock (lstSteps) return lstSteps.Contains("Duplication succesfully resolved."); }), string.Join(" | ", lstSteps));
					Assert.Equal("Duplication succesfully resolved.", Row(oForm, "CORP-PC01").Cells["sStatusAfterChangingSidDataGridViewTextBoxColumn"].Value);
					Assert.Contains("Changing sid without rebooting...", lstSteps);
					// The tool log must show that a /n argument was passed, which goes with the
					// no-reboot step.
					Assert.Contains("/n", File.ReadAllText(sLog));
					// A resolved machine is marked for rediscovery in the database rather than
					// given a new SID there.
					Assert.Equal("Pending rediscovery", DatabaseRows()["CORP-PC01"]["LastError"]);
				}
			} finally {
				Environment.SetEnvironmentVariable("PATH", sPath);
			}
		}

		[Fact]
		public void DiscoverNowIsPickedUpByTheServiceAndTheGridShowsTheNewRows() {
			Discovered();
			using (frmMain oForm = OpenConsole()) {
				// Added to the network file while the console is open, so only a new discovery can
				// find it.
				AddComputers(Computer("CORP-PC09", "127.0.0.19", "S-1-5-21-9-9-9"));

				// Discover Now only sets the RunDiscover registry flag to 1; the console does not
				// discover anything itself.
				Invoke(oForm, "btnDiscoverNow_Click");
				Assert.Equal(1, GetReg("RunDiscover"));

				// The service's minute tick.
				sxDSMManager oService = ServiceManager();
				Assert.True(oService.IsTimeToRunTheService());
				oService.DiscoverSids();

				// The new row must reach the grid with no further call on the form, only by
				// pumping messages.
				Assert.True(Until(() => Names(oForm).Contains("CORP-PC09")));
				Assert.Contains("Discovery finished.", Status(oForm));
			}
		}

		[Fact]
		public void SettingsAboutAndUpdateOpen() {
			Discovered();
			using (frmMain oForm = OpenConsole()) {
				Func<bool> bSettings = WhenOpen("frmSettings", f => {
					// Leave without the "close without saving" question.
					f.GetType().GetField("_bClosedByBtn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, true);
					f.Close();
				});
				Invoke(oForm, "btnSettings_Click");
				Assert.True(bSettings());

				// Each dialog's watcher is armed before its handler is invoked, since the handler
				// does not return until the dialog has closed.
				Func<bool> bAbout = WhenOpen("frmAbout", f => f.Close());
				Invoke(oForm, "btnAbout_Click");
				Assert.True(bAbout());

				Func<bool> bUpdate = WhenOpen("frmUpdate", f => f.Close());
				Invoke(oForm, "btnUpdate_Click");
				Assert.True(bUpdate());
			}
		}
		#endregion
	}
}
