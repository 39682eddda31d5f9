using CoreGraphics;
using AppKit;
using Foundation;

namespace Tray_Mac
{
	class UserMessageView : NSView
	{
		public UserMessageView (CGRect rect) : base (rect)
		{
			AutoresizesSubviews = true;

			// Weird issue where in HS the close button isn't resized correctly with messages.
			// So translate the auto resizing mask to false.
			CloseButton = new NSButton {Title = Localization.LocStr( "user.message.button.close", "")};
			CloseButton.TranslatesAutoresizingMaskIntoConstraints = false;

			SubjectTextField = new NSTextField () {UsesSingleLineMode = false, Editable = false, DrawsBackground = false, Bordered = false, TranslatesAutoresizingMaskIntoConstraints = false, StringValue = "subject"};

			// MinSize leaves room for the margins, subject and button. A 480x320 rect gives
			// 460x240.
			MessageTextView =
				new NSTextView ()
				{
					Editable = false,
					TranslatesAutoresizingMaskIntoConstraints = false,
					Value = "message",
					AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable,
					// Need a min width to support alignment mode.
					MinSize = new CGSize (rect.Width - 20, rect.Height - 80)
				};

			AddSubview (SubjectTextField);
			AddSubview (MessageTextView);
			AddSubview (CloseButton);

			// All margins are 10. The vertical chain stacks subject, message and button, and the
			// button is pinned to the right edge.
			string horiz_constraint1 = "|-10-[sub]-10-|";
			string horiz_constraint2 = "|-10-[mes]-10-|";
			string ver_constraint1 = "V:|-10-[sub]-10-[mes]-10-[btn]-10-|";
			string horiz_constraint3 = "[btn]-10-|";

			// These keys must match the names used in the format strings above.
			NSDictionary views = NSDictionary.FromObjectsAndKeys (
				new NSObject[] {SubjectTextField, MessageTextView, CloseButton},
				new NSObject[] {(NSString)"sub", (NSString)"mes", (NSString)"btn"}
			);

			NSLayoutConstraint.ActivateConstraints (NSLayoutConstraint.FromVisualFormat (horiz_constraint1, 0, null, views));
			NSLayoutConstraint.ActivateConstraints (NSLayoutConstraint.FromVisualFormat (horiz_constraint2, 0, null, views));
			NSLayoutConstraint.ActivateConstraints (NSLayoutConstraint.FromVisualFormat (ver_constraint1, 0, null, views));
			NSLayoutConstraint.ActivateConstraints (NSLayoutConstraint.FromVisualFormat (horiz_constraint3, 0, null, views));
		}

		public NSButton CloseButton { get; }
		public NSTextField SubjectTextField { get; }
		public NSTextView MessageTextView { get; }

		/// <summary>
		/// Flipped so y grows downward, which matches the top-down layout.
		/// </summary>
		public override bool IsFlipped {
			get { return true;  }
		}

		/// <summary>
		/// The text view keeps its width but takes the whole view height, and it is not shrunk back
		/// to fit the text.
		/// </summary>
		public override void ViewDidEndLiveResize ()
		{
			base.ViewDidEndLiveResize ();
			// We potentially have more text, than the current size allows, so expand to
			// the height of the window.
			MessageTextView.SetFrameSize (new CGSize (MessageTextView.Frame.Width, Frame.Height));
		}
	}
}
