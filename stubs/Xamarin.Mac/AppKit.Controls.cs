// Headless stand-in for Xamarin.Mac's AppKit views and controls: they keep their state
// (texts, frames, hidden, enabled, colours, images); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public enum NSTextAlignment { Right = 1, Center = 2, Justified = 3 }
	public enum NSImageCacheMode { Never = 3 }
	public enum NSImageScale { ProportionallyUpOrDown = 3 }
	public enum NSImageAlignment { Center = 0 }
	public enum NSStackViewGravity { Leading = 1, Trailing = 3 }
	public enum NSLayoutAttribute { Width = 7 }
	public enum NSStackViewDistribution { Fill = 0 }
	public enum NSLayoutConstraintOrientation { Horizontal = 0 }
	public enum NSUserInterfaceLayoutOrientation { Vertical = 1 }
	public enum NSLayoutFormatOptions { None = 0 }
	[Flags] public enum NSViewResizingMask { WidthSizable = 2, MinYMargin = 8, HeightSizable = 16 }

	public class NSColor : NSObject
	{
		readonly int red, green, blue, alpha;

		NSColor (int red, int green, int blue, int alpha)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.alpha = alpha;
		}

		public static NSColor FromRgb (int red, int green, int blue) => new NSColor (red, green, blue, 255);
		public static NSColor Clear => new NSColor (0, 0, 0, 0);
		public static NSColor White => FromRgb (255, 255, 255);
		public static NSColor Red => FromRgb (255, 0, 0);
		public static NSColor Gray => FromRgb (128, 128, 128);

		public override bool Equals (object other) => other is NSColor c && c.red == red && c.green == green && c.blue == blue && c.alpha == alpha;
		public override int GetHashCode () => (red << 24) | (green << 16) | (blue << 8) | alpha;
	}

	public class NSFont : NSObject
	{
		public static NSFont FromFontName (string fontName, nfloat fontSize) => new NSFont { FontName = fontName, PointSize = fontSize };

		public string FontName { get; private set; }
		public nfloat PointSize { get; private set; }
	}

	public class NSImage : NSObject
	{
		public NSImage (CoreGraphics.CGImage cgImage, CGSize size)
		{
			Size = size;
		}

		NSImage (byte[] data)
		{
			Data = data;
		}

		public static NSImage FromStream (Stream stream)
		{
			var data = new MemoryStream ();
			stream.CopyTo (data);
			return new NSImage (data.ToArray ());
		}

		public byte[] Data { get; }
		public CGSize Size { get; set; }
		public NSImageCacheMode CacheMode { get; set; }
	}

	public class NSMutableParagraphStyle : NSObject
	{
		public NSTextAlignment Alignment { get; set; }
	}

	public static class NSStringAttributeKey
	{
		public static NSString ForegroundColor { get; } = new NSString ("NSColor");
		public static NSString ParagraphStyle { get; } = new NSString ("NSParagraphStyle");
	}

	public class NSMenuItem : NSObject
	{
	}

	public class NSScreen : NSObject
	{
		public static NSScreen MainScreen { get; } = new NSScreen ();

		public CGRect Frame { get; } = new CGRect (0, 0, 1280, 800);
	}

	public class NSView : NSObject
	{
		readonly List<NSView> subviews = new List<NSView> ();

		public NSView ()
		{
		}

		public NSView (CGRect frameRect)
		{
			Frame = frameRect;
		}

		public CGRect Frame { get; set; }
		public bool Hidden { get; set; }
		public string Identifier { get; set; }
		public bool AutoresizesSubviews { get; set; }
		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
		public NSViewResizingMask AutoresizingMask { get; set; }
		public NSView[] Subviews => subviews.ToArray ();
		public virtual bool IsFlipped => false;

		public void AddSubview (NSView view) => subviews.Add (view);

		internal void SetSubviews (IEnumerable<NSView> views)
		{
			subviews.Clear ();
			subviews.AddRange (views);
		}

		public void SetFrameOrigin (CGPoint newOrigin) => Frame = new CGRect (newOrigin.X, newOrigin.Y, Frame.Width, Frame.Height);

		public void SetFrameSize (CGSize newSize) => Frame = new CGRect (Frame.X, Frame.Y, newSize.Width, newSize.Height);

		public void Display ()
		{
		}

		public virtual void ViewDidEndLiveResize ()
		{
		}
	}

	public class NSBox : NSView
	{
	}

	public class NSControl : NSView
	{
		NSAttributedString attributedStringValue;

		public virtual string StringValue { get; set; } = "";
		public bool Enabled { get; set; } = true;
		public NSTextAlignment Alignment { get; set; }
		public NSFont Font { get; set; }
		internal NSObject Target { get; set; }
		internal string Action { get; set; }

		public NSAttributedString AttributedStringValue {
			get { return attributedStringValue ?? new NSAttributedString (StringValue); }
			set {
				attributedStringValue = value;
				StringValue = value.Value;
			}
		}

		// Sizes the control to its text, at a fixed 7 points a character and 17 points a line.
		public void SizeToFit () => SetFrameSize (new CGSize (StringValue.Length * 7, 17));

		// Sends the action to its target, as a click does.
		internal void SendAction () => Target?.Send (Action, this);
	}

	public class NSTextField : NSControl
	{
		public NSColor BackgroundColor { get; set; }
		public NSColor TextColor { get; set; }
		public bool Bordered { get; set; } = true;
		public bool Selectable { get; set; } = true;
		public bool Editable { get; set; } = true;
		public bool DrawsBackground { get; set; } = true;
		public bool AllowsEditingTextAttributes { get; set; }
		public bool UsesSingleLineMode { get; set; }
		public string PlaceholderString { get; set; }

		public event EventHandler EditingEnded;

		// The field editor ends editing on Return.
		public void DidEndEditing (NSNotification notification)
		{
			EditingEnded?.Invoke (this, EventArgs.Empty);
		}
	}

	public class NSButtonCell : NSObject
	{
		public NSColor BackgroundColor { get; set; }
		public bool Bordered { get; set; } = true;
	}

	public class NSButton : NSControl
	{
		NSAttributedString attributedTitle;

		public string Title { get; set; } = "";
		public NSImage Image { get; set; }
		public NSButtonCell Cell { get; } = new NSButtonCell ();

		public NSAttributedString AttributedTitle {
			get { return attributedTitle ?? new NSAttributedString (Title); }
			set {
				attributedTitle = value;
				Title = value.Value;
			}
		}

		public event EventHandler Activated;

		public void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			Activated?.Invoke (this, EventArgs.Empty);
			SendAction ();
		}
	}

	public class NSImageView : NSControl
	{
		public NSImage Image { get; set; }
		public NSImageScale ImageScaling { get; set; }
		public NSImageAlignment ImageAlignment { get; set; }
	}

	public class NSSegmentedControl : NSControl
	{
		internal readonly List<string> labels = new List<string> ();

		public nint SelectedSegment { get; set; } = -1;

		public void SetLabel (string label, nint segment) => labels [(int)segment] = label;
	}

	public class NSProgressIndicator : NSView
	{
		bool animating;

		public void StartAnimation (NSObject sender) => animating = true;

		public void StopAnimation (NSObject sender) => animating = false;
	}

	public class NSTextView : NSView
	{
		public bool Editable { get; set; } = true;
		public string Value { get; set; } = "";
		public CGSize MinSize { get; set; }

		public void SizeToFit () => SetFrameSize (new CGSize (Frame.Width, Value.Split ('\n').Length * 17));
	}

	public class NSStackView : NSView
	{
		public NSUserInterfaceLayoutOrientation Orientation { get; set; }
		public NSLayoutAttribute Alignment { get; set; }
		public nfloat Spacing { get; set; }
		public NSStackViewDistribution Distribution { get; set; }
		public float HorizontalHuggingPriority { get; private set; }

		public void AddView (NSView view, NSStackViewGravity gravity) => AddSubview (view);

		public void SetHuggingPriority (float priority, NSLayoutConstraintOrientation orientation) => HorizontalHuggingPriority = priority;
	}

	// Keeps the constraints; lays nothing out.
	public class NSLayoutConstraint : NSObject
	{
		public string Format { get; private set; }
		public NSDictionary Views { get; private set; }
		public bool Active { get; set; }

		public static NSLayoutConstraint[] FromVisualFormat (string format, NSLayoutFormatOptions formatOptions, NSDictionary metrics, NSDictionary views) =>
			new [] { new NSLayoutConstraint { Format = format, Views = views } };

		public static void ActivateConstraints (NSLayoutConstraint[] constraints)
		{
			foreach (var constraint in constraints)
				constraint.Active = true;
		}
	}

	public class NSTableColumn : NSObject
	{
		public string Title { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual nfloat GetRowHeight (NSTableView tableView, nint row) => 17;

		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	// Its subviews are the cell views, row by row; on reload the old ones are offered again by MakeView.
	public class NSTableView : NSControl
	{
		internal readonly List<NSTableColumn> columns = new List<NSTableColumn> ();
		readonly List<NSView> reusable = new List<NSView> ();

		public NSTableViewDataSource DataSource { get; set; }
		public NSTableViewDelegate Delegate { get; set; }
		public nint VisibleRow { get; private set; }

		public NSView MakeView (string identifier, NSObject owner)
		{
			var view = reusable.FirstOrDefault (v => v.Identifier == identifier);
			reusable.Remove (view);
			return view;
		}

		public void ReloadData ()
		{
			reusable.AddRange (Subviews);
			var views = new List<NSView> ();
			nfloat y = 0;
			for (nint row = 0; row < DataSource.GetRowCount (this); row++) {
				var height = Delegate.GetRowHeight (this, row);
				foreach (var column in columns) {
					var view = Delegate.GetViewForItem (this, column, row);
					view.SetFrameOrigin (new CGPoint (0, y));
					views.Add (view);
				}
				y = y + height;
			}
			SetSubviews (views);
			reusable.Clear ();
		}

		public void ScrollRowToVisible (nint row) => VisibleRow = row;
	}

	public class NSOutlineView : NSTableView
	{
	}

	// Cancels, unless a test has queued the file a user would pick.
	public class NSOpenPanel : NSObject
	{
		public static Queue<string> Picks { get; } = new Queue<string> ();
		public static NSOpenPanel OpenPanel => new NSOpenPanel ();

		public bool CanChooseFiles { get; set; }
		public bool CanChooseDirectories { get; set; }
		public bool AllowsOtherFileTypes { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public string[] AllowedFileTypes { get; set; }
		public string Filename { get; private set; }

		public nint RunModal ()
		{
			if (Picks.Count == 0)
				return 0;
			Filename = Picks.Dequeue ();
			return 1;
		}
	}

	// Prints its message; the first button answers.
	public class NSAlert : NSObject
	{
		readonly List<string> buttons = new List<string> ();

		public NSImage Icon { get; set; }
		public string MessageText { get; set; }

		public void AddButton (string title) => buttons.Add (title);

		public nint RunModal ()
		{
			Console.WriteLine ("[alert] {0} [{1}]", MessageText, string.Join ("] [", buttons));
			return 1000;
		}
	}
}
