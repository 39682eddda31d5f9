/*
 * Displays a subject and a message in a closable, resizable window built in code around a
 * UserMessageView. The window starts at 480x320 and cannot shrink below that size. ProcessMessage
 * fills the view and titles the window with the subject.
 */
using CoreGraphics;
using AppKit;
using Foundation;
using AlveNix.Cag.Core.Agent;
using AlveNix.Cag.Core;

namespace Tray_Mac
{
	class UserMessageWindow : NSWindow
	{
		static readonly int MinWidth = 480;
		static readonly int MinHeight = 320;

		readonly UserMessageView view;

		public UserMessageWindow () : this (new CGRect (0,0, MinWidth, MinHeight))
		{
		}

		UserMessageWindow (CGRect rect) : base (rect, NSWindowStyle.Closable | NSWindowStyle.Titled | NSWindowStyle.Resizable, NSBackingStore.Retained, false)
		{
			view = new UserMessageView (rect);
			// The view's close button closes this window.
			view.CloseButton.Activated += (s, e) => Close ();
			ContentView = view;
			MinSize = rect.Size;
		}

		public void ProcessMessage (UserMessage message)
		{
			// A null or empty subject or message becomes an empty string, so the title format
			// always receives a non-null subject.
			view.SubjectTextField.StringValue = string.IsNullOrEmpty (message.Subject) ? string.Empty : message.Subject;
			view.MessageTextView.Value = string.IsNullOrEmpty (message.Message) ? string.Empty : message.Message;
			view.MessageTextView.SizeToFit ();
			Title = string.Format (Localization.LocStr("user.message.window.title", ""), view.SubjectTextField.StringValue);
		}
	}
}
