/*
 * Starts in one of two modes chosen by the arguments. With "--agent" it runs AgentEngine in the
 * console and stops it through shutdown on SIGINT, SIGTERM or Ctrl-C. Otherwise it loads the NLog
 * settings, saves the shared data folder and runs the AppKit application loop.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AppKit;
using Foundation;
using AlveNix.Cag.Core.Agent;
using Mono.Unix.Native;
using NLog.Config;
using Mono.Unix;
using NLog;
using AlveNix.Cag.Core;

namespace Tray_Mac
{
	class MainClass
	{
		static void Main (string[] args)
		{
			if (args.Contains("--agent")) {
				UnixSignal[] signals = new UnixSignal [] {
				    new UnixSignal (Signum.SIGINT),
				    new UnixSignal (Signum.SIGTERM)
				};

				// Waits forever on either signal, calling shutdown for each one caught;
				// IsBackground keeps this thread from holding the process open.
				Thread signalThread = new Thread (delegate () {
				    while (true) {
				        int id = UnixSignal.WaitAny (signals);
				        Signum signal = signals [id].Signum;
				        Console.WriteLine ("Caught signal {0}", signal);
				        shutdown ();
				    }
				});
				signalThread.IsBackground = true;
				signalThread.Start();

				Console.WriteLine("Starting...");
				// Sends Trace output only to the console.
				Trace.Listeners.Clear();
				Trace.Listeners.Add(new ConsoleTraceListener());
				Console.WriteLine("Ctrl-C to quit");

				Console.CancelKeyPress += (a, b) => {
					shutdown();
				};
				AgentEngine.Start(true, true);
			} else {
				LogManager.Configuration = new XmlLoggingConfiguration("nlog.config");
				AlveNix.Cag.Core.Settings.Default.CommonAppDataFolder = "/usr/local/share/AlveNix";
				// Saved before NSApplication.Main, which does not return until the app exits.
				AlveNix.Cag.Core.Settings.Default.Save();
				NSApplication.Init ();
				NSApplication.Main (args);
			}
		}

		static void shutdown()
		{
			Console.WriteLine("Stopping...");
			AgentEngine.Stop();
		}
	}
}
