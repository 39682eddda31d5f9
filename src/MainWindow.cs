/*
 * Window class registered as MainWindow, so AppKit can build it from a native handle or a coder.
 */
using System;

using AppKit;
using Foundation;

namespace Tray_Mac
{
	[Register ("MainWindow")]
	public class MainWindow : NSWindow
	{
		public MainWindow (IntPtr handle) : base (handle) { }
		[Export ("initWithCoder:")]
		public MainWindow (NSCoder coder) : base (coder) { }

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib();
		}
	}
}
