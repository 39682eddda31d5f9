/*
 * Loads the TicketSubmitInProgressWindow nib and exposes its window typed as
 * TicketSubmitInProgressWindow. The cast requires the nib's window to be of that class.
 */
using System;

namespace Tray_Mac
{
	[Foundation.Register ("TicketSubmitInProgressWindowController")]
	public class TicketSubmitInProgressWindowController : AppKit.NSWindowController
	{
		public TicketSubmitInProgressWindowController (IntPtr handle) : base (handle)
		{
		}
		
		[Foundation.Export ("initWithCoder:")]
		public TicketSubmitInProgressWindowController (Foundation.NSCoder coder) : base (coder)
		{
		}

		public TicketSubmitInProgressWindowController () : base ("TicketSubmitInProgressWindow")
		{
			
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		public new TicketSubmitInProgressWindow Window {
			get { return (TicketSubmitInProgressWindow)base.Window; }
		}

	}
}
