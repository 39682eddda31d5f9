using System.Diagnostics;
using Xunit;

namespace Tray_Mac
{
	public class AgentModeTests
	{
		[Fact]
		public void AgentModeStartsAndStopsOnSigint ()
		{
			var info = new ProcessStartInfo ("mono", "Tray_Mac.exe --agent") { UseShellExecute = false, RedirectStandardOutput = true };
			using (var agent = Process.Start (info)) {
				var output = "";
				while (!output.Contains ("Ctrl-C to quit"))
					output += agent.StandardOutput.ReadLine () + "\n";
				// Sends SIGINT, the same signal as Ctrl-C in a terminal.
				Process.Start ("kill", "-INT " + agent.Id).WaitForExit ();
				// Waits up to 20 s, then kills a hung agent so it cannot outlive the test.
				var exited = agent.WaitForExit (20000);
				if (!exited)
					agent.Kill ();
				Assert.True (exited);
				output += agent.StandardOutput.ReadToEnd ();
				// The output must begin with these two lines, so nothing may be printed before
				// "Starting...".
				Assert.StartsWith ("Starting...\nCtrl-C to quit\n", output);
				Assert.Contains ("AgentEngine started", output);
				Assert.Contains ("Stopping...", output);
				Assert.Equal (0, agent.ExitCode);
			}
		}
	}
}
