/*
 * Runs DSM.Core's host-facing jobs against the computers described in the network file that
 * NewServiceDataBase or NewNetwork copies for each test. It covers discovery and its LDAP filters,
 * scheduling through the RunDiscover flag and stored intervals, duplicate resolution with the
 * PsExec and NewSID executables under stubs/bin, account deletion, remote service control, the
 * event log, remote registry reads, and the DSM Service program started under mono-service. Most
 * tests run DiscoverSids first, then check the database through MachineRows, keyed by computer
 * name. Some registry values and environment variables a test changes are put back in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DSM.Console;
using DSM.Core;
using DSM.Service;
using Xunit;
using static DSM.Tests.TestSetup;

namespace DSM.Tests {
	/// <summary>
	/// The jobs that reach hosts (discovery, schedule, duplicate resolution, account deletion, service control,
	/// event log, the DSM Service program), run through DSM.Core on a copy of the shipped stand-in network file
	/// (stubs/network.xml) with the SQL Server stand-in (stubs/start-sql.sh) behind them.
	/// </summary>
	public class DiscoveryTests {
		#region Set-up
		/// <summary>The rows of the named machines, selected in a grid bound to the list as the console binds it.</summary>
		static DataGridViewSelectedRowCollection Select(DataGridView oGrid, sxDSMMachineList oList, params string[] arrNames) {
			// A grid that is not on a form has no BindingContext, and without one it creates no
			// rows from the data source.
			oGrid.BindingContext = new BindingContext();
			oGrid.AutoGenerateColumns = false;
			// Only the name column is added, with the column name the console uses, and automatic
			// columns are turned off.
			oGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "sComputerNameDataGridViewTextBoxColumn", DataPropertyName = "sComputerName" });
			oGrid.DataSource = oList.lBindableMachines;
			oGrid.ClearSelection();
			foreach (DataGridViewRow oRow in oGrid.Rows) {
				// Selects exactly the rows whose names were passed and clears all others.
				oRow.Selected = arrNames.Contains(((sxDSMBindableMachine)oRow.DataBoundItem).sComputerName);
			}
			return oGrid.SelectedRows;
		}
		#endregion

		#region Jobs
		[Fact]
		public void DiscoveryWritesEachComputerAndListsTheDuplicates() {
			// CORP-PC05's account has no operating system.
			sxDSMManager oManager = NewServiceDataBase(new XElement("computer", new XAttribute("name", "CORP-PC05")));
			// The flag is set before discovery so the test can show that discovery clears it back
			// to 0.
			SetReg("RunDiscover", 1);

			oManager.DiscoverSids();

			Dictionary<string, DataRow> dictRows = MachineRows(oManager);
			// Default filter: no domain controllers (critical objects), no disabled account (CORP-PC04).
			Assert.Equal(new[] { "BR-PC01", "BR-PC02", "BR-PC03", "CORP-PC01", "CORP-PC02", "CORP-PC03", "CORP-PC05", "CORP-SRV01" }, dictRows.Keys.OrderBy(s => s));
			DataRow oPC01 = dictRows["CORP-PC01"];
			Assert.Equal("S-1-5-21-3623811015-3361044348-30300820", oPC01["MachineSid"]);
			Assert.Equal("a1b2c3d4-e5f6-4711-8899-aabbccddee01", oPC01["MachineSusId"]);
			Assert.Equal("Windows XP Professional", oPC01["OS"]);
			Assert.Equal("Service Pack 3", oPC01["OSServicePack"]);
			Assert.Equal("branch.test", dictRows["BR-PC03"]["DomainName"]);
			// An unreachable computer still gets a row, with "No ping" recorded and an empty SID.
			Assert.Equal("No ping", dictRows["CORP-PC03"]["LastError"]);
			Assert.Equal("", dictRows["CORP-PC03"]["MachineSid"]);
			Assert.Equal("", GetReg("DiscoverStatus"));
			Assert.Equal(0, GetReg("RunDiscover"));

			sxDSMDataBase.GetMachineCounter(oManager);
			var dictDup = sxDSMDataBase.GetDuplicatedMachinesDS(oManager).lBindableMachines.ToDictionary(m => m.sComputerName, m => m.iDupStatus);
			// Two SID pairs and two SUS pairs; CORP-PC05 matches neither.
			Assert.Equal(4, dictDup.Count);
			Assert.Equal(sxDSMComputer.e_DuplicationType.SID_ONLY, dictDup["CORP-PC01"]);
			Assert.Equal(sxDSMComputer.e_DuplicationType.SID_ONLY, dictDup["CORP-PC02"]);
			Assert.Equal(sxDSMComputer.e_DuplicationType.SUS_ONLY, dictDup["BR-PC01"]);
			Assert.Equal(sxDSMComputer.e_DuplicationType.SUS_ONLY, dictDup["BR-PC02"]);
		}

		[Fact]
		public void ScheduleRunsAtAStoredIntervalOrOnRequest() {
			sxDSMManager oManager = NewServiceDataBase();
			// Six hours ahead puts every stored interval far from the current minute.
			string sFar = DateTime.Now.AddHours(6).ToString("HH:mm");
			sxDSMDataBase.SetInterval(CONNECTION, sFar, sFar, sFar, sFar);
			Assert.False(oManager.IsTimeToRunTheService());

			// A raised RunDiscover flag makes it time to run, whatever the intervals say.
			SetReg("RunDiscover", 1);
			Assert.True(oManager.IsTimeToRunTheService());

			SetReg("RunDiscover", 0);
			// The third interval set to the current minute is enough on its own.
			sxDSMDataBase.SetInterval(CONNECTION, sFar, sFar, DateTime.Now.ToString("HH:mm"), sFar);
			Assert.True(oManager.IsTimeToRunTheService());
		}

		[Fact]
		public void ResolvingDuplicatesRunsPsExecAndMarksTheRow() {
			sxDSMManager oManager = NewServiceDataBase();
			oManager.DiscoverSids();
			sxDSMDataBase.GetMachineCounter(oManager);
			var dictDup = sxDSMDataBase.GetDuplicatedMachinesDS(oManager).lBindableMachines.ToDictionary(m => m.sComputerName);
			// A unique log per run, so that counting its lines counts only this test's tool calls.
			string sLog = Path.Combine(Path.GetTempPath(), "psexec-" + Path.GetRandomFileName() + ".log");
			Environment.SetEnvironmentVariable("DSM_TOOLS_LOG", sLog);

			sxDSMBindableMachine oSid = dictDup["CORP-PC01"];
			int iRefreshes = 0;
			oSid.eveRefresh += (o, e) => Interlocked.Increment(ref iRefreshes);
			// The tool paths are set on the machine object itself, so PATH is not used here.
			oSid.sPsExecPath = Path.Combine(RepoRoot(), "stubs", "bin", "PsExec.exe");
			oSid.sPsNewSidPath = Path.Combine(RepoRoot(), "stubs", "bin", "NewSID.exe");
			ChangeSid(oSid);
			Assert.Equal("Duplication succesfully resolved.", oSid.sStatusAfterChangingSid);
			// The last refresh is raised just after the done event.
			for (int i = 0; i < 100 && iRefreshes < 3; i++) Thread.Sleep(100);
			Assert.True(iRefreshes >= 3);
			// Two log lines mean the tools were called twice for this SID resolution.
			Assert.Equal(2, File.ReadAllLines(sLog).Length);
			DataRow oRow = MachineRows(oManager)["CORP-PC01"];
			Assert.Equal("Pending rediscovery", oRow["LastError"]);
			// The SID is cleared in the database until a rediscovery fills it in again.
			Assert.Equal("", oRow["MachineSid"]);

			sxDSMBindableMachine oSus = dictDup["BR-PC01"];
			ChangeSid(oSus);
			// SUS resolution fails here with a not-implemented error, which is added to the step
			// list.
			Assert.EndsWith("Changing susId..., Changing susId was failed. The method or operation is not implemented.", oSus.sStatusAfterChangingSid);
			// The Windows Update service it stopped is started again.
			Assert.Equal(CalnoRix.Servers.e_ServiceState.running, new CalnoRix.Servers.sxServiceCommands("BR-PC01").GetService("wuauserv").eServiceState);
		}

		static void ChangeSid(sxDSMComputer oComputer) {
			// ChangeSidAsync signals oDone when it finishes, whether it succeeded or failed; the
			// wait allows two minutes.
			var oDone = new ManualResetEvent(false);
			oComputer.ChangeSidAsync(oDone);
			Assert.True(oDone.WaitOne(120000));
		}

		[Fact]
		public void DeletingMachinesRemovesAccountAndRowAndListsFailures() {
			sxDSMManager oManager = NewServiceDataBase();
			oManager.DiscoverSids();
			// Changes BR-PC03 in the network file after discovery, so that deleting its account
			// fails.
			SetComputer("BR-PC03", null, null);

			List<string> lErrors;
			using (var oGrid = new DataGridView()) {
				sxDSMMachineList oList = AllMachines(oManager);
				// Returns false if any machine fails; the others are still deleted, as CORP-PC02
				// shows below.
				Assert.False(oList.DeleteMachines(Select(oGrid, oList, "BR-PC03", "CORP-PC02"), out lErrors));
			}

			// One message per failed machine, each starting with the machine name and a colon.
			Assert.Single(lErrors);
			Assert.StartsWith("BR-PC03: ", lErrors[0]);
			Dictionary<string, DataRow> dictRows = MachineRows(oManager);
			Assert.False(dictRows.ContainsKey("CORP-PC02"));
			Assert.True(dictRows.ContainsKey("BR-PC03"));
			Assert.DoesNotContain("CORP-PC02", File.ReadAllText(Environment.GetEnvironmentVariable("DSM_NETWORK_FILE")));
		}

		[Fact]
		public void ServiceControlStartsAndStopsTheInstalledService() {
			sxDSMManager oManager = NewServiceDataBase();
			// Builds oDSMService; InstalledServer tells it which host's service to control.
			oManager.CreateOSqlOsettingsObjs();
			sxDSMService oService = oManager.oDSMService;
			sxDSMDataBase.SetValueOnSettings(CONNECTION, "InstalledServer", "CORP-SRV01");

			Assert.True(oService.IsServiceRun());
			// Starting a service that is already running throws an exception rather than doing
			// nothing; the same holds for stopping one that is already stopped.
			Assert.Contains("already running", Assert.ThrowsAny<Exception>(() => oService.StartService()).Message);
			oService.StopService();
			Assert.False(oService.IsServiceRun());
			Assert.Contains("already stopped", Assert.ThrowsAny<Exception>(() => oService.StopService()).Message);
			oService.StartService();
			Assert.True(oService.IsServiceRun());
			// A start that the service manager refuses is reported.
			oService.StopService();
			string sNetwork = Environment.GetEnvironmentVariable("DSM_NETWORK_FILE");
			// The service's startType is changed to disabled in the network file, so the next
			// start is refused.
			File.WriteAllText(sNetwork, File.ReadAllText(sNetwork).Replace("startType=\"auto\" type=\"win32_own_process\"", "startType=\"disabled\" type=\"win32_own_process\""));
			Assert.Contains("disabled", Assert.ThrowsAny<Exception>(() => oService.StartService()).Message);

			// Mono has no remote registry: installing ends at that step, after the service was registered.
			Exception oError = Assert.ThrowsAny<Exception>(() => oService.InstallServiceLocal("/opt/dsm", "", "", true));
			Assert.Contains("not implemented", oError.Message);
			// The service stays registered on the local machine even though the install threw.
			Assert.NotNull(new CalnoRix.Servers.sxServiceCommands(Environment.MachineName).GetService("DSMService"));
		}

		[Fact]
		public void EventLogWritesAndVerboseFollowsTheRegistry() {
			string sDir = Path.Combine(Path.GetTempPath(), "dsm-eventlog-" + Path.GetRandomFileName());
			// A local event log type makes Mono write entries as files under sDir, so they can be
			// read back.
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sDir);
			try {
				SetReg("VerboseDebug", 1);
				var oLog = new sxDSMEventLogManager();
				Assert.True(oLog.bIsVerbose);
				oLog.LogEntry("verbose line");
				// The message parts are joined with no separator: "No ping from " and "X" become
				// "No ping from X".
				oLog.LogEntry((int)e_InfoMessages.WARNING_NoPing, sxDSMEventLogManager.e_EvntLevels.WARNING, "No ping from ", "X");
				Assert.Contains("No ping from X", string.Join("\n", Directory.GetFiles(sDir, "*", SearchOption.AllDirectories).Select(File.ReadAllText)));
				// A log named DSM writes into its own subfolder.
				new sxDSMEventLogManager("DSM").LogEntry(1, sxDSMEventLogManager.e_EvntLevels.INFORMATION, "to DSM");
				Assert.Contains("to DSM", string.Join("\n", Directory.GetFiles(Path.Combine(sDir, "DSM")).Select(File.ReadAllText)));
				// GetSignature returns an empty string here while a WizardTests.Answerer is in
				// scope.
				using (new WizardTests.Answerer()) Assert.Equal("", oLog.GetSignature(new StackTrace()));
				Assert.StartsWith("FunctionName: GetSignature" + Environment.NewLine + "Parameter: oStack", sxDSMEventLogManager.GetFunctionMembers(typeof(sxDSMEventLogManager).GetMethod("GetSignature").GetParameters()));
				// With no parameters, only the name line is left, and it is empty.
				Assert.Equal("FunctionName: " + Environment.NewLine, sxDSMEventLogManager.GetFunctionMembers(new System.Reflection.ParameterInfo[0]));

				// The verbose flag is read from the registry when the manager is created, so a new
				// instance sees 0.
				SetReg("VerboseDebug", 0);
				Assert.False(new sxDSMEventLogManager().bIsVerbose);
			} finally {
				Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
				SetReg("VerboseDebug", 0);
			}
		}

		[Fact]
		public void ServiceProgramDiscoversWhenAsked() {
			sxDSMManager oManager = NewServiceDataBase();
			SetReg("RunDiscover", 1);
			string sLock = Path.Combine(Path.GetTempPath(), "dsm-" + Path.GetRandomFileName() + ".lock");
			// mono-service writes the service's process id to the lock file; the launcher returns
			// while the service keeps running, and the finally block kills it by that id.
			var oInfo = new ProcessStartInfo("mono-service", "-l:\"" + sLock + "\" -d:\"" + AppDomain.CurrentDomain.BaseDirectory + "\" DSM.Service.exe") { UseShellExecute = false };
			oInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			Process.Start(oInfo).WaitForExit();
			try {
				// Each computer's row is written when it is listed and again when it has been scanned.
				Func<bool> fnScanned = () => MachineRows(oManager).Values.Count(r => Convert.ToDateTime(r["LastConnectionAttempt"]).Year > 1900) == 7;
				for (int i = 0; i < 300 && !fnScanned(); i++) Thread.Sleep(200);
				Assert.True(fnScanned());
				Assert.Equal("No ping", MachineRows(oManager)["CORP-PC03"]["LastError"]);
			} finally {
				Run("sh", "-c \"kill $(cat '" + sLock + "')\"");
			}
		}
		#endregion

		#region Rules
		[Fact]
		public void CustomLdapFilterIsWrappedToLeaveCriticalObjectsOut() {
			sxDSMManager oManager = NewServiceDataBase();
			// A custom filter that matches every computer brings in the disabled CORP-PC04, but
			// domain controllers are still left out.
			SetReg("LDAPFilter", "(objectclass=computer)");
			try {
				oManager.DiscoverSids();
			} finally {
				// Cleared in finally so later tests use the default filter.
				SetReg("LDAPFilter", null);
			}

			Dictionary<string, DataRow> dictRows = MachineRows(oManager);
			Assert.True(dictRows.ContainsKey("CORP-PC04"));
			Assert.False(Convert.ToBoolean(dictRows["CORP-PC04"]["IsAccountEnabled"]));
			Assert.False(dictRows.ContainsKey("CORP-DC01"));
			Assert.False(dictRows.ContainsKey("BR-DC01"));
		}

		[Fact]
		public void RemoteRegistryReadsEachValueTypeAndClearsTheLastError() {
			// The computer is given its own registry values in a new network file.
			NewNetwork(new XElement("computer", new XAttribute("name", "CORP-PC06"), new XAttribute("address", "127.0.0.15"),
				new XElement("registryValue", new XAttribute("key", @"SOFTWARE\Test"), new XAttribute("name", "Bin"), new XAttribute("type", "REG_BINARY"), new XAttribute("value", "01 2A FF")),
				new XElement("registryValue", new XAttribute("key", @"SOFTWARE\Test"), new XAttribute("name", "Multi"), new XAttribute("type", "REG_MULTI_SZ"), new XAttribute("value", "one|two"))));
			var oRegistry = new sxDSMRegistry("CORP-PC06");
			const sxDSMRegistry.RegBaseKey HKLM = sxDSMRegistry.RegBaseKey.HKEY_LOCAL_MACHINE;

			// A missing value gives null and sets sLastError; the next successful read clears it.
			Assert.Null(oRegistry.GetRegValue(HKLM, @"SOFTWARE\Test", "Missing", sxDSMRegistry.RegDataType.REG_SZ));
			Assert.NotEmpty(oRegistry.sLastError);
			// Binary bytes come back as hex pairs joined by hyphens, and multi-string parts come
			// back joined by Environment.NewLine.
			Assert.Equal("01-2A-FF", oRegistry.GetRegValue(HKLM, @"SOFTWARE\Test", "Bin", sxDSMRegistry.RegDataType.REG_BINARY));
			Assert.Empty(oRegistry.sLastError);
			Assert.Equal("one" + Environment.NewLine + "two", oRegistry.GetRegValue(HKLM, @"SOFTWARE\Test", "Multi", sxDSMRegistry.RegDataType.REG_MULTI_SZ));
		}

		[Fact]
		public void ChangeSidRefusesNoDuplicationAndUnreachableMachines() {
			sxDSMManager oManager = NewServiceDataBase();
			oManager.DiscoverSids();
			Dictionary<string, sxDSMBindableMachine> dictAll = AllMachines(oManager).lBindableMachines.ToDictionary(m => m.sComputerName);

			// BR-PC03 is not a duplicate, so resolving it is refused as an unknown duplication
			// type.
			ChangeSid(dictAll["BR-PC03"]);
			Assert.Equal("Duplication resolving failed: Unknown Duplication Type", dictAll["BR-PC03"].sStatusAfterChangingSid);

			// CORP-PC03 is forced to SID_ONLY, but it cannot be reached, so resolving it fails
			// anyway.
			dictAll["CORP-PC03"].iDupStatus = sxDSMComputer.e_DuplicationType.SID_ONLY;
			ChangeSid(dictAll["CORP-PC03"]);
			Assert.StartsWith("Duplication resolving failed: ", dictAll["CORP-PC03"].sStatusAfterChangingSid);
		}
		#endregion
	}
}
