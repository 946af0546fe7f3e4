/*
 * Waits for the process whose id is the first argument to exit, then deletes "temporary" folders
 * beside this executable. Main hands the id to a worker thread, and every error is swallowed
 * silently.
 */
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

namespace Install.Resume {
	class Program {
		static void Main(string[] args) {
			try {
				if (args.Length > 0) {
					var processid = int.Parse(args[0]);
					// A foreground thread keeps the program alive after Main returns, until the
					// cleanup ends.
					var thr = new Thread(new ParameterizedThreadStart(ExecuteCleanup));
					thr.Start(processid);
				}
			}
			catch {}
		}
		static void ExecuteCleanup(object ProcessId) {
			try {
				var dir = string.Empty;
				var Proc = Process.GetProcessById((int)ProcessId);
				// Mono's WaitForExit returns at once for a process this program did not start: poll instead.
				while (!Proc.HasExited) Thread.Sleep(500);
				dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				
				//Fix file:\\ , file:\ or file:/ protocol
				dir = dir.Substring(6);
				if (Directory.Exists(dir + @"\temporary")) {
					Directory.Delete(dir + @"\temporary", true);
				}
				dir = Application.ExecutablePath;
				// ExecutablePath names the exe file itself, so "\..\" steps up to its containing
				// folder.
				if (Directory.Exists(dir + @"\..\temporary")) {
					Directory.Delete(dir + @"\..\temporary", true);
				}
				if (Directory.Exists(dir + @"\temporary")) {
					Directory.Delete(dir + @"\temporary", true);
				}
				if (Directory.Exists(dir + "temporary")) {
					Directory.Delete(dir + "temporary", true);
				}
			}
			catch {}
		}
	}
}
