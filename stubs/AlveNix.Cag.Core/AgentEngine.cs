// Stand-in for AlveNix.Cag.Core.AgentEngine, the agent service; it reports through Trace.
// Stop ends the process, as the service's host does.
using System.Diagnostics;

namespace AlveNix.Cag.Core
{
	public static class AgentEngine
	{
		public static void Start (bool consoleMode, bool startServices)
		{
			Trace.WriteLine (string.Format ("AgentEngine started (console mode {0}, services {1})", consoleMode, startServices));
		}

		public static void Stop ()
		{
			Trace.WriteLine ("AgentEngine stopped");
			System.Environment.Exit (0);
		}
	}
}
