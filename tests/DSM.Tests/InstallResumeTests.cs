/*
 * Copies the Install.Resume program into a new temp folder that has a "temporary" folder beside
 * it, runs it under mono with a process id as its argument, and checks the folder afterwards. With
 * the id of a short-lived process the folder is gone once that process has ended; with a
 * non-numeric argument the folder is left in place.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DSM.Tests {
	public class InstallResumeTests {
		/// <summary>Copies Install.Resume.exe into a fresh folder with a "temporary" folder beside it and runs it as the installer does.</summary>
		static string RunInstallResume(string sArgument, string sDir) {
			// A nested folder holding a file means the folder can only disappear if it is deleted
			// recursively.
			Directory.CreateDirectory(Path.Combine(sDir, "temporary", "sub"));
			File.WriteAllText(Path.Combine(sDir, "temporary", "sub", "file.txt"), "x");
			string sExe = Path.Combine(sDir, "Install.Resume.exe");
			File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Install.Resume.exe"), sExe, true);
			var oInfo = new ProcessStartInfo("mono", "\"" + sExe + "\" " + sArgument) { UseShellExecute = false };
			// MONO_IOMAP=all makes mono ignore differences in path case and separators.
			oInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (var oProc = Process.Start(oInfo)) {
				// Waiting for the program to exit lets the checks see the folder's final state.
				oProc.WaitForExit();
			}
			return Path.Combine(sDir, "temporary");
		}

		static string NewDir() {
			string sDir = Path.Combine(Path.GetTempPath(), "resume-" + Path.GetRandomFileName());
			Directory.CreateDirectory(sDir);
			return sDir;
		}

		[Fact]
		public void DeletesTemporaryFolderAfterTheProcessEnds() {
			// The id of a process that lives about two seconds is passed on; HasExited being true
			// shows that the program waited for it before deleting.
			using (var oSleeper = Process.Start(new ProcessStartInfo("sleep", "2") { UseShellExecute = false })) {
				string sTemp = RunInstallResume(oSleeper.Id.ToString(), NewDir());
				Assert.True(oSleeper.HasExited);
				Assert.False(Directory.Exists(sTemp));
			}
		}

		[Fact]
		public void NonNumericArgumentDeletesNothing() {
			Assert.True(Directory.Exists(RunInstallResume("abc", NewDir())));
		}
	}
}
