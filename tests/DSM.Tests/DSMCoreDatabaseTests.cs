/*
 * Tests DSM.Core's database layer directly against the SQL Server named by SERVER and CONNECTION.
 * It covers encrypted connection strings in the registry, strings built from the connection
 * dialog, database creation and reset, the settings and temp settings tables, domains, machine
 * rows, duplicate status and the evaluation caps. Tests that need a database begin with
 * DropDataBase, then call CreateDB through a manager whose sConnectionString holds the encrypted
 * CONNECTION. Machines are written the way a scan writes them, through WriteMachine, and the
 * connection dialog is answered by a timer set up before the call that shows it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DSM.Console;
using DSM.Core;
using Xunit;
using static DSM.Tests.TestSetup;
using Dup = DSM.Core.sxDSMComputer.e_DuplicationType;

namespace DSM.Tests {
	/// <summary>
	/// DSM.Core's database jobs through the SQL Server stand-in (stubs/start-sql.sh must be running on 127.0.0.1,1433).
	/// Every test starts from a dropped database; the names are DSM.Core's resource values.
	/// </summary>
	public class DSMCoreDatabaseTests {
		/// <summary>
		/// Connects to the server without a database, so the drop cannot be blocked by its own
		/// session.
		/// </summary>
		static void DropDataBase() {
			using (var oConn = new SqlConnection(SERVER)) {
				oConn.Open();
				// IF EXISTS lets the first run, with no database yet, pass.
				new SqlCommand("DROP DATABASE IF EXISTS DSM_DataBase", oConn).ExecuteNonQuery();
			}
			// Pooled sessions still point at the dropped database.
			SqlConnection.ClearAllPools();
		}

		/// <summary>A manager holding the encrypted connection string, on a freshly created database.</summary>
		static sxDSMManager NewDataBase(e_ApplicationType eType = e_ApplicationType.Service) {
			DropDataBase();
			// The event log manager is null, and the type decides licensing behaviour: Console
			// managers are unlicensed in these tests.
			var oManager = new sxDSMManager(null, eType);
			// The manager holds the connection string encrypted, while the static sxDSMDataBase
			// calls below take plain CONNECTION.
			oManager.sConnectionString = oManager.oSEncryptor.Encrypt(CONNECTION);
			sxDSMDataBase.CreateDB(oManager);
			return oManager;
		}

		/// <summary>Writes one machine row the way a scan does (sxDSMComputer.WriteToDB → usp_SetMachine).</summary>
		static void WriteMachine(sxDSMManager oManager, string sName, string sSid, string sSusId, string sDomain = "lab.local") {
			// Sets the fields a scan fills, then writes through the same path a scan uses;
			// rewriting an existing name updates its row, as the rescan in
			// DuplicateStatusComesFromSharedSidAndSusId shows.
			var oComputer = new sxDSMComputer(oManager, sName, sDomain);
			oComputer.sMachineSid = sSid;
			oComputer.sMachineSusId = sSusId;
			oComputer.sOS = "Windows 10 Pro";
			oComputer.sOSServicePack = "SP1";
			oComputer.bIsAccountEnabled = true;
			oComputer.WriteToDB(CONNECTION);
		}

		/// <summary>Answers the connection dialog once it is shown: OK with sConnection typed in, or Cancel when null.</summary>
		static void AnswerConnectionDialog(string sConnection) {
			// Must be called before SetConnectionStringFromAPI, which does not return until the
			// dialog closes; the timer ticks inside that modal loop.
			var oTimer = new Timer { Interval = 100 };
			oTimer.Tick += (s, e) => {
				Form oDialog = Application.OpenForms["SQL_Connection_Dialog"];
				if (oDialog == null) return;
				oTimer.Stop();
				// ConnectionString is set by reflection before OK is clicked, just as if the text
				// had been typed in.
				if (sConnection != null) oDialog.GetType().GetProperty("ConnectionString").SetValue(oDialog, sConnection);
				((Button)oDialog.Controls.Find(sConnection == null ? "btnCancel" : "btnOK", true)[0]).PerformClick();
			};
			oTimer.Start();
		}

		static string StoredConnection(sxDSMManager oManager) {
			// The registry holds the encrypted form, so the value is decrypted before it is
			// compared.
			return oManager.oSEncryptor.Decrypt(sxDSMDataBase.GetConnectionStringFromReg());
		}

		[Fact]
		public void ConnectionStringRoundTripsEncryptedThroughTheRegistry() {
			var oManager = NewDataBase();
			string sEncrypted = oManager.oSEncryptor.Encrypt(CONNECTION);

			// WriteConnectionInReg stores exactly the string it is given, with no further
			// encryption.
			oManager.WriteConnectionInReg(sEncrypted);
			Assert.Equal(sEncrypted, sxDSMDataBase.GetConnectionStringFromReg());

			// A second manager proves the value is read back from the registry and not from the
			// first manager's memory.
			var oReader = new sxDSMManager(null, e_ApplicationType.Service);
			oReader.SetConnectionStringFromReg();
			Assert.Equal(sEncrypted, oReader.sConnectionString);
			Assert.True(oReader.TestConnection(true));
			// The string shown with its password masked gets the password back.
			Assert.Equal(CONNECTION, oReader.DecryptPassword(oReader.sConEncryptedPassword(CONNECTION)));

			// The server is reachable but the database is missing, so a test that includes the
			// database fails.
			oReader.sConnectionString = oReader.oSEncryptor.Encrypt(SERVER + ";Database=NoSuchDataBase;");
			Assert.False(oReader.TestConnection(true));
			// Port 1 refuses the connection, and the two-second timeout keeps the failure quick.
			Assert.False(sxDSMDataBase.TestConnection("Data Source=127.0.0.1,1;User ID=dsm;Password=dsm;Connect Timeout=2;Database=DSM_DataBase;"));
		}

		[Fact]
		public void ConnectionDialogStringGetsTheDataBaseNameAndCancelChangesNothing() {
			var oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
			// The dialog string names master: it must be replaced by DSM_DataBase, gain a trailing
			// semicolon, and be saved to both the registry and the manager.
			AnswerConnectionDialog("Server=127.0.0.1,1433;Database=master;User ID=dsm;Password=dsm");
			oManager.SetConnectionStringFromAPI();

			string sExpected = "Server=127.0.0.1,1433;Database=DSM_DataBase;User ID=dsm;Password=dsm;";
			Assert.Equal(sExpected, StoredConnection(oManager));
			Assert.Equal(sExpected, oManager.oSEncryptor.Decrypt(oManager.sConnectionString));

			// Cancel must leave the stored string unchanged.
			AnswerConnectionDialog(null);
			oManager.SetConnectionStringFromAPI();
			Assert.Equal(sExpected, StoredConnection(oManager));
		}

		[Fact]
		public void DataBaseNameIsAddedToTheDialogStringAndLeftOutByTestConnectionFalse() {
			// The database is dropped, so only a test that leaves the database name out can
			// connect.
			DropDataBase();
			var oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
			// No Database key in the dialog string, so one is appended at the end.
			AnswerConnectionDialog("Server=127.0.0.1,1433;User ID=dsm;Password=dsm");
			oManager.SetConnectionStringFromAPI();
			Assert.EndsWith(";Database=DSM_DataBase;", oManager.oSEncryptor.Decrypt(oManager.sConnectionString));

			Assert.False(oManager.TestConnection(true));
			Assert.True(oManager.TestConnection(false));
		}

		[Fact]
		public void CreateDBSeedsIntervalsAndDefaultsAndCanRunAgain() {
			var oManager = NewDataBase();
			// Written before CreateDB runs a second time, to show that re-creating keeps the
			// existing settings rows.
			sxDSMDataBase.SetValueOnSettings(CONNECTION, "InstalledServer", "SRV01");

			sxDSMDataBase.CreateDB(oManager);

			Assert.True(sxDSMDataBase.IsDBExists(SERVER, "DSM_DataBase"));
			// CreateDB seeds Interval1 as 02:00 in the main table and Interval2 as 14:00 in the
			// temp table.
			Assert.Equal("02:00", sxDSMDataBase.GetValueFromSettings(CONNECTION, "Interval1"));
			Assert.Equal("14:00", sxDSMDataBase.GetValueFromSettingsTemp(CONNECTION, "Interval2"));
			Assert.Equal("false", sxDSMDataBase.GetValueFromSettings(CONNECTION, "RunWithOtherAccount"));
			Assert.Equal("SRV01", sxDSMDataBase.GetValueFromSettings(CONNECTION, "InstalledServer"));
			// A newly created database has no machines.
			Assert.Equal(0, sxDSMDataBase.GetMachineCounter(oManager).iNumOfTotalMachines);
		}

		[Fact]
		public void CreateDBKeepsADataBaseThatAlreadyExistedOnFailure() {
			DropDataBase();
			// Builds the database by hand before CreateDB, so that CreateDB meets an existing
			// database it did not make.
			using (var oConn = new SqlConnection(SERVER)) {
				oConn.Open();
				// A temp settings table of another shape, holding a row, makes seeding the intervals fail.
				new SqlCommand("CREATE DATABASE DSM_DataBase; CREATE TABLE DSM_DataBase.tblSettingsTemp (Other INT); INSERT INTO DSM_DataBase.tblSettingsTemp VALUES (7)", oConn).ExecuteNonQuery();
			}
			var oManager = new sxDSMManager(null, e_ApplicationType.Service);
			oManager.sConnectionString = oManager.oSEncryptor.Encrypt(CONNECTION);

			// CreateDB must throw, yet leave the database it found in place, with its row still
			// holding 7.
			Assert.ThrowsAny<Exception>(() => sxDSMDataBase.CreateDB(oManager));
			Assert.True(sxDSMDataBase.IsDBExists(SERVER, "DSM_DataBase"));
			using (var oConn = new SqlConnection(SERVER)) {
				oConn.Open();
				Assert.Equal(7, Convert.ToInt32(new SqlCommand("SELECT Other FROM DSM_DataBase.tblSettingsTemp", oConn).ExecuteScalar()));
			}
		}

		[Fact]
		public void SettingsIntervalsAndDomainsAreReadBackFromTheirTables() {
			var oManager = NewDataBase();

			// The same key is kept separately in the main and temp tables.
			sxDSMDataBase.SetValueOnSettings(CONNECTION, "UserName", "main-user");
			sxDSMDataBase.SetValueOnSettingsTemp(CONNECTION, "UserName", "temp-user");
			Assert.Equal("main-user", sxDSMDataBase.GetValueFromSettings(CONNECTION, "UserName"));
			Assert.Equal("temp-user", sxDSMDataBase.GetValueFromSettingsTemp(CONNECTION, "UserName"));

			// The wizard's Finish: temp intervals, then temp → main with the key open.
			sxDSMDataBase.SetIntervalTemp(CONNECTION, "01:15", "23:45");
			sxDSMDataBase.ExecEncryptNonQuery(oManager, "usp_CopyTempToTblSettings", null);
			Assert.Equal("23:45", sxDSMDataBase.GetValueFromSettings(CONNECTION, "Interval2"));
			Assert.Equal("temp-user", sxDSMDataBase.GetValueFromSettings(CONNECTION, "UserName"));

			// The settings dialog: main intervals, then main → temp.
			sxDSMDataBase.SetInterval(CONNECTION, "06:30");
			Assert.Equal("01:15", sxDSMDataBase.GetValueFromSettingsTemp(CONNECTION, "Interval1"));
			sxDSMDataBase.ExecSPNonQuery(CONNECTION, "usp_CopyTblSettingsToTemp", null);
			Assert.Equal("06:30", sxDSMDataBase.GetValueFromSettingsTemp(CONNECTION, "Interval1"));

			// Domains (of the stand-in network file) go through the temp table; passwords are stored encrypted.
			sxDSMDataBase.SetDomainsTemp(oManager, "corp.test", true, @"CORP\svc_dsm", "Dsm!Service2", true);
			sxDSMDataBase.SetDomainsTemp(oManager, "branch.test", false, "", "", false);
			sxDSMDataBase.CopyTblDomains(CONNECTION);
			sxDSMDomain oSelected = Assert.Single(sxDSMDataBase.GetSelectedDomainsFromDB(oManager, false));
			Assert.Equal("corp.test", oSelected.sDomainName);
			Assert.Equal(@"CORP\svc_dsm", oSelected.sFullUserName);
			// Read through GetSelectedDomainsFromDB, the password comes back as plain text.
			Assert.Equal("Dsm!Service2", oSelected.sPassword);
			Assert.True(oSelected.bImpersonated);
			Assert.Equal("branch.test", Assert.Single(sxDSMDataBase.GetUnSelectedDomainsFromDB(oManager)).sDomainName);
			// The raw usp_SelectDomains result does not hold the plain password.
			Assert.NotEqual("Dsm!Service2", sxDSMDataBase.GetDataSet(CONNECTION, "usp_SelectDomains", null).Tables[0].Rows[1]["Password"]);
		}

		[Fact]
		public void NullSettingIsReadAsEmpty() {
			NewDataBase();
			// A stored literal "NULL" reads as empty, as does a key that has no row at all.
			sxDSMDataBase.SetValueOnSettings(CONNECTION, "InstalledServer", "NULL");
			Assert.Equal(string.Empty, sxDSMDataBase.GetValueFromSettings(CONNECTION, "InstalledServer"));
			Assert.Equal(string.Empty, sxDSMDataBase.GetValueFromSettings(CONNECTION, "NoSuchSetting"));
		}

		[Fact]
		public void ResetDBEmptiesMachinesAndDomainsAndTheDataBaseStillWorks() {
			var oManager = NewDataBase();
			WriteMachine(oManager, "PC01", "S-1-5-21-1", "SUS-1");
			sxDSMDataBase.SetDomainsTemp(oManager, "lab.local", false, "", "", false);
			sxDSMDataBase.CopyTblDomains(CONNECTION);

			// ResetDB empties machines and domains but keeps settings, such as Interval1 at 02:00,
			// and later writes still work.
			oManager.ResetDB();

			Assert.Equal(0, sxDSMDataBase.GetMachineCounter(oManager).iNumOfTotalMachines);
			Assert.Equal(0, sxDSMDataBase.GetDataSet(CONNECTION, "usp_SelectDomains", null).Tables[0].Rows.Count);
			Assert.Equal("02:00", sxDSMDataBase.GetValueFromSettings(CONNECTION, "Interval1"));
			WriteMachine(oManager, "PC02", "S-1-5-21-2", "SUS-2");
			Assert.Equal("PC02", Assert.Single(AllMachines(oManager).lBindableMachines).sComputerName);
		}

		[Fact]
		public void MachinesWrittenByAScanComeBackDecrypted() {
			var oManager = NewDataBase();
			WriteMachine(oManager, "PC01", "S-1-5-21-100", "SUS-100");
			WriteMachine(oManager, "PC02", "S-1-5-21-200", "SUS-200");

			sxDSMMachineCounter oCounter = sxDSMDataBase.GetMachineCounter(oManager);
			Assert.Equal(2, oCounter.iNumOfTotalMachines);
			Assert.Equal(0, oCounter.iNumOfDuplicatedMachines);
			sxDSMMachineList oList = sxDSMDataBase.GetAllMachinesDS(oManager);
			Assert.Equal(new[] { "PC01", "PC02" }, oList.lBindableMachines.Select(m => m.sComputerName));
			var oFirst = oList.lBindableMachines[0];
			Assert.Equal("S-1-5-21-100", oFirst.sMachineSid);
			Assert.Equal("SUS-100", oFirst.sMachineSusId);
			Assert.Equal("lab.local", oFirst.sDomainName);
			Assert.Equal("Windows 10 Pro", oFirst.sOS);
			Assert.Equal(Dup.NONE, oFirst.iDupStatus);
			// The name is stored encrypted.
			using (var oConn = new SqlConnection(CONNECTION)) {
				oConn.Open();
				// No plain PC name is found in MachineName, which shows names are stored
				// encrypted.
				Assert.Equal(0L, Convert.ToInt64(new SqlCommand("SELECT COUNT(*) FROM tblMachines WHERE MachineName LIKE 'PC%'", oConn).ExecuteScalar()));
			}
		}

		[Fact]
		public void DuplicateStatusComesFromSharedSidAndSusId() {
			var oManager = NewDataBase();
			// Worked example: PC-A shares S-1 with PC-B and U-1 with PC-C, so it is SID_AND_SUS;
			// PC-B matches by SID only and PC-C by SUS only. PC-D is unique, and the empty SID and
			// SUS of PC-E and PC-F do not count as a match, so 3 machines are duplicated.
			WriteMachine(oManager, "PC-A", "S-1", "U-1");
			WriteMachine(oManager, "PC-B", "S-1", "U-2");
			WriteMachine(oManager, "PC-C", "S-2", "U-1");
			WriteMachine(oManager, "PC-D", "S-3", "U-3");
			WriteMachine(oManager, "PC-E", "", "");
			WriteMachine(oManager, "PC-F", "", "");

			Assert.Equal(3, sxDSMDataBase.GetMachineCounter(oManager).iNumOfDuplicatedMachines);
			var dStatus = sxDSMDataBase.GetDuplicatedMachinesDS(oManager).lBindableMachines.ToDictionary(m => m.sComputerName, m => m.iDupStatus);
			Assert.Equal(new Dictionary<string, Dup> { { "PC-A", Dup.SID_AND_SUS }, { "PC-B", Dup.SID_ONLY }, { "PC-C", Dup.SUS_ONLY } }, dStatus);

			// A rescan that gives PC-B its own SID clears the SID match of PC-A.
			WriteMachine(oManager, "PC-B", "S-4", "U-2");
			Assert.Equal(Dup.SUS_ONLY, AllMachines(oManager).lBindableMachines.Single(m => m.sComputerName == "PC-A").iDupStatus);
		}

		[Fact]
		public void UnlicensedListsAreCappedAtTheEvaluationMaximum() {
			var oManager = NewDataBase(e_ApplicationType.Console);
			Assert.False(oManager.bIsLicensed);
			// Writes PC01 to PC22; PC01 through PC08 share S-DUP, which makes 8 duplicates.
			for (int i = 1; i <= 22; i++) {
				WriteMachine(oManager, "PC" + i.ToString("00"), i <= 8 ? "S-DUP" : "S-" + i, "U-" + i);
			}

			sxDSMMachineCounter oCounter = sxDSMDataBase.GetMachineCounter(oManager);
			// The counters are not capped, but an unlicensed manager's lists are: 20 for all
			// machines and 5 for duplicates.
			Assert.Equal(22, oCounter.iNumOfTotalMachines);
			Assert.Equal(8, oCounter.iNumOfDuplicatedMachines);
			Assert.Equal(20, sxDSMDataBase.GetAllMachinesDS(oManager).lBindableMachines.Count);
			Assert.Equal(5, sxDSMDataBase.GetDuplicatedMachinesDS(oManager).lBindableMachines.Count);
		}
	}
}
