/*
 * Loads the ChatWindow nib and forwards incoming chat messages to its window for display. The
 * Window property casts the base window, so the nib's window must be a ChatWindow.
 */
using System;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
	[Foundation.Register ("ChatWindowController")]
	public class ChatWindowController : AppKit.NSWindowController
	{
		public ChatWindowController (IntPtr handle) : base (handle)
		{
		}
		
		[Foundation.Export ("initWithCoder:")]
		public ChatWindowController (Foundation.NSCoder coder) : base (coder)
		{
		}

		public ChatWindowController () : base ("ChatWindow")
		{
			
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		public new ChatWindow Window {
			get { return (ChatWindow)base.Window; }
		}

		public void ProcessChatMessage(ChatMessage message)
		{
			Window.ProcessMessage (message);
		}

	}
}
