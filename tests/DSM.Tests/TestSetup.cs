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
using Microsoft.Win32;
using Xunit;

// The tests share one database, one registry and one display: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DSM.Tests {
	/// <summary>
	/// The set-up the test classes share: the repository folder, a copy of the stand-in network file (stubs/network.xml),
	/// the program's registry key, the database of the SQL Server stand-in (stubs/start-sql.sh) and the forms' private parts.
	/// </summary>
	internal static class TestSetup {
		internal const string REG_ROOT = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";
		internal const string SERVER = "Data Source=127.0.0.1,1433;User ID=sa;Password=x";
		internal const string CONNECTION = SERVER + ";Database=DSM_DataBase;";

		#region Repository and processes
		internal static string RepoRoot() {
			string sDir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(sDir, "DSM.slnx"))) sDir = Path.GetDirectoryName(sDir.TrimEnd('/'));
			return sDir;
		}

		internal static void Run(string sFile, string sArgs) {
			using (var oProc = Process.Start(new ProcessStartInfo(sFile, sArgs) { UseShellExecute = false, RedirectStandardOutput = true })) {
				oProc.StandardOutput.ReadToEnd();
				oProc.WaitForExit();
			}
		}
		#endregion

		#region Network file
		/// <summary>A fresh copy of stubs/network.xml (with arrExtra computers added to its first domain), named by
		/// DSM_NETWORK_FILE, its names in /etc/hosts.</summary>
		internal static string NewNetwork(params XElement[] arrExtra) {
			string sFile = Path.Combine(Path.GetTempPath(), "dsm-net-" + Path.GetRandomFileName() + ".xml");
			File.Copy(Path.Combine(RepoRoot(), "stubs", "network.xml"), sFile);
			Environment.SetEnvironmentVariable("DSM_NETWORK_FILE", sFile);
			if (arrExtra.Length > 0) AddComputers(arrExtra);
			Run("sh", "\"" + Path.Combine(RepoRoot(), "stubs", "hosts.sh") + "\" \"" + sFile + "\"");
			return sFile;
		}

		/// <summary>Adds computers to the first domain of the current network file.</summary>
		internal static void AddComputers(params XElement[] arrComputers) {
			string sFile = Environment.GetEnvironmentVariable("DSM_NETWORK_FILE");
			XDocument oDoc = XDocument.Load(sFile);
			oDoc.Descendants("domain").First().Add(arrComputers);
			oDoc.Save(sFile);
		}

		/// <summary>Sets one attribute of a computer in the current network file, or removes the computer when sAttribute is null.</summary>
		internal static void SetComputer(string sName, string sAttribute, string sValue) {
			string sFile = Environment.GetEnvironmentVariable("DSM_NETWORK_FILE");
			XDocument oDoc = XDocument.Load(sFile);
			XElement oComputer = oDoc.Descendants("computer").Single(c => (string)c.Attribute("name") == sName);
			if (sAttribute == null) oComputer.Remove(); else oComputer.SetAttributeValue(sAttribute, sValue);
			oDoc.Save(sFile);
		}
		#endregion

		#region Registry
		/// <summary>Each access opens and closes the key: Mono's registry reads the file again only for a key opened
		/// after the last one was closed, and the service program writes it from another process.</summary>
		internal static object GetReg(string sName) {
			using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(REG_ROOT)) return oKey.GetValue(sName);
		}

		/// <summary>Sets the value, or deletes it when oValue is null.</summary>
		internal static void SetReg(string sName, object oValue) {
			using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(REG_ROOT)) {
				if (oValue == null) oKey.DeleteValue(sName, false); else oKey.SetValue(sName, oValue);
			}
		}
		#endregion

		#region Database
		/// <summary>The manager as the DSM Service program holds it, the connection string stored in the registry.</summary>
		internal static sxDSMManager ServiceManager() {
			var oManager = new sxDSMManager(new sxDSMEventLogManager(), e_ApplicationType.Service);
			oManager.sConnectionString = oManager.oSEncryptor.Encrypt(CONNECTION);
			oManager.WriteConnectionInReg(oManager.sConnectionString);
			return oManager;
		}

		/// <summary>A service manager on a fresh network file (with arrExtra computers) and an empty database whose two
		/// domains are selected (corp.test through impersonation, branch.test without); no custom filter, no discovery asked.</summary>
		internal static sxDSMManager NewServiceDataBase(params XElement[] arrExtra) {
			NewNetwork(arrExtra);
			SetReg("LDAPFilter", null);
			SetReg("RunDiscover", 0);
			sxDSMManager oManager = ServiceManager();
			sxDSMDataBase.CreateDB(oManager);
			oManager.ResetDB();
			sxDSMDataBase.SetDomainsTemp(oManager, "corp.test", true, @"CORP\Administrator", "Corp!Admin1", true);
			sxDSMDataBase.SetDomainsTemp(oManager, "branch.test", true, "", "", false);
			sxDSMDataBase.CopyTblDomains(CONNECTION);
			return oManager;
		}

		internal static sxDSMMachineList AllMachines(sxDSMManager oManager) {
			sxDSMDataBase.GetMachineCounter(oManager);
			return sxDSMDataBase.GetAllMachinesDS(oManager);
		}

		/// <summary>The database's machine rows by their decrypted name.</summary>
		internal static Dictionary<string, DataRow> MachineRows(sxDSMManager oManager) {
			return AllMachines(oManager).dsMachines.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => r["DecMachineName"].ToString());
		}
		#endregion

		#region Forms
		internal static T Field<T>(object oObject, string sName) {
			return (T)oObject.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oObject);
		}

		/// <summary>The text of one of Mono's message boxes.</summary>
		internal static string MessageText(Form oMessageBox) {
			return Field<string>(oMessageBox, "msgbox_text");
		}
		#endregion
	}
}
