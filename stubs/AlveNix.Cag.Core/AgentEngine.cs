// Stand-in for AlveNix.Cag.Core.AgentEngine, the agent service; it reports through Trace.
// In console mode Start runs the service until Stop is called.
using System.Diagnostics;
using System.Threading;

namespace AlveNix.Cag.Core
{
	public static class AgentEngine
	{
		static readonly ManualResetEvent stopped = new ManualResetEvent (false);

		public static void Start (bool consoleMode, bool startServices)
		{
			Trace.WriteLine (string.Format ("AgentEngine started (console mode {0}, services {1})", consoleMode, startServices));
			if (consoleMode)
				stopped.WaitOne ();
		}

		public static void Stop ()
		{
			Trace.WriteLine ("AgentEngine stopped");
			stopped.Set ();
		}
	}
}
