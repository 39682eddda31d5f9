using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tray_Mac
{
	static class Helpers
	{
		// A designer outlet of a window, as the XIB connected it.
		public static T Outlet<T> (object owner, string name) =>
			(T)owner.GetType ().GetProperty (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (owner);

		/// <summary>
		/// The last window of that type in the application's window list, or null when there is
		/// none.
		/// </summary>
		public static T Shown<T> () where T : NSWindow => NSApplication.SharedApplication.Windows.OfType<T> ().LastOrDefault ();

		/// <summary>
		/// Polls every 50 ms and fails the test once the given seconds have passed.
		/// </summary>
		public static void WaitFor (Func<bool> condition, int seconds = 20)
		{
			var clock = Stopwatch.StartNew ();
			while (!condition ()) {
				Assert.True (clock.Elapsed.TotalSeconds < seconds, "timed out");
				Thread.Sleep (50);
			}
		}

		// A fresh brand folder with the given brand.ini lines and a logo picture.
		public static void Brand (string logo, params string[] ini)
		{
			// Each call points the settings at a new temporary folder, so brand files from earlier
			// tests are not read.
			var dir = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N"));
			AlveNix.Cag.Core.Settings.Default.CommonAppDataFolder = dir;
			dir = AlveNix.Cag.Core.Agent.Environment.GetBrandDir ();
			Directory.CreateDirectory (dir);
			File.WriteAllLines (Path.Combine (dir, "brand.ini"), ini);
			using (var bitmap = new System.Drawing.Bitmap (40, 20))
				bitmap.Save (Path.Combine (dir, logo + ".png"));
		}
	}
}
