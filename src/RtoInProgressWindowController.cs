/*
 * Loads the RtoInProgressWindow nib and exposes its window typed as RtoInProgressWindow. The cast
 * requires the nib's window to be of that class.
 */
using System;

namespace Tray_Mac
{
	[Foundation.Register ("RtoInProgressWindowController")]
	public class RtoInProgressWindowController : AppKit.NSWindowController
	{
		public RtoInProgressWindowController (IntPtr handle) : base (handle)
		{
		}
		
		[Foundation.Export ("initWithCoder:")]
		public RtoInProgressWindowController (Foundation.NSCoder coder) : base (coder)
		{
		}

		public RtoInProgressWindowController () : base ("RtoInProgressWindow")
		{
			
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		public new RtoInProgressWindow Window {
			get { return (RtoInProgressWindow)base.Window; }
		}

	}
}
