using System.Linq;
using System.Threading;
using AlveNix.Cag.Core.Agent;
using AppKit;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;
using static Tray_Mac.Helpers;

namespace Tray_Mac
{
	public class TrayAppTests
	{
		static MemoryTarget Log ()
		{
			var target = new MemoryTarget { Layout = "${message}" };
			// Replaces the NLog configuration so that Info and higher messages are kept in memory
			// for the assertions.
			SimpleConfigurator.ConfigureForTargetLogging (target, LogLevel.Info);
			return target;
		}

		// As the program starts it: Info.plist, MainMenu.xib, AppDelegate; Main runs until the process ends.
		static void Start (params string[] args) => new Thread (() => NSApplication.Main (args)) { IsBackground = true }.Start ();

		[Fact]
		public void StartShowsMainWindowAsKey ()
		{
			var log = Log ();
			// Earlier tests may leave a main window open, so the wait is for a different one.
			var before = Shown<MainWindow> ();
			Start ();
			WaitFor (() => Shown<MainWindow> () != before && Shown<MainWindow> ().IsKeyWindow);
			Assert.IsType<AppDelegate> (NSApplication.SharedApplication.Delegate);
			Assert.Contains ("Setting up post-launch actions", log.Logs);
		}

		[Fact]
		public void UrlShowsRemoteTakeoverNoticeAndMalformedUrlShowsNothing ()
		{
			Brand ("LoginLogo");
			var log = Log ();
			// %20 in the query is decoded, so the user name arrives as "Tech One".
			Start ("alvenixrto://takeover?UserName=Tech%20One&LoginSession=7&CagId=cag&HostName=host&CommsType=Tcp&DeviceKey=key");
			WaitFor (() => Shown<RtoInProgressWindow> () != null);
			var notice = Shown<RtoInProgressWindow> ();
			var request = GuiService.RtoRequests.Last ();
			Assert.Equal (new [] { "Tech One", "7", "cag", "host", "Tcp", "key" },
				new [] { request.UserName, request.LoginSession, request.CagId, request.HostName, request.CommsType, request.DeviceKey });
			// The login session and device key must never be written to the log.
			Assert.DoesNotContain (log.Logs, line => line.Contains ("LoginSession") || line.Contains ("DeviceKey"));
			Assert.Equal ("A technician is connecting to this computer for remote takeover.", Outlet<NSTextField> (notice, "inProgressLabel").StringValue);
			Assert.NotNull (Outlet<NSImageView> (notice, "primaryLogo").Image);
			var hide = Outlet<NSButton> (notice, "btnHide");
			Assert.Equal ("Hide", hide.Title);
			hide.PerformClick (null);
			Assert.False (notice.IsVisible);

			// The URL lacks most fields: an error is logged and no notice window is shown.
			Start ("alvenixrto://takeover?UserName=Tech");
			WaitFor (() => log.Logs.Contains ("Error handling URL event"));
			Assert.Null (Shown<RtoInProgressWindow> ());
		}
	}
}
