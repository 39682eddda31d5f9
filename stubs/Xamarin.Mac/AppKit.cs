// Headless stand-in for Xamarin.Mac's AppKit: the application, windows and window controllers.
// A shown window is listed in NSApplication.SharedApplication.Windows until closed, and one line
// with its title and the texts of its controls is printed, so a terminal shows what the screen would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching (NSNotification notification)
		{
		}

		public virtual void WillTerminate (NSNotification notification)
		{
		}
	}

	public class NSApplication : NSObject
	{
		internal readonly List<NSWindow> windows = new List<NSWindow> ();

		public static NSApplication SharedApplication { get; } = new NSApplication ();

		public NSApplicationDelegate Delegate { get; set; }

		public bool Active { get; private set; }

		public NSWindow[] Windows {
			get { lock (windows) return windows.ToArray (); }
		}

		public static void Init ()
		{
		}

		// Reads Info.plist, loads the main nib, finishes launching, then sends each argument that is
		// a URL of a listed scheme as a GetURL Apple event (as macOS does for `open URL`), and runs until terminated.
		public static void Main (string[] args)
		{
			var plist = XDocument.Load (Path.Combine (NSBundle.MainBundle.ResourcePath, "Info.plist"));
			Func<string, IEnumerable<XElement>> valueOf = key => plist.Descendants ("key").Where (k => k.Value == key).Select (k => (XElement)k.NextNode);
			NibLoader.Load (valueOf ("NSMainNibFile").Single ().Value, SharedApplication);
			SharedApplication.Delegate.DidFinishLaunching (new NSNotification ());

			var schemes = valueOf ("CFBundleURLSchemes").SelectMany (array => array.Elements ()).Select (scheme => scheme.Value + ":");
			foreach (var url in args.Where (arg => schemes.Any (scheme => arg.StartsWith (scheme, StringComparison.OrdinalIgnoreCase)))) {
				var getUrl = new NSAppleEventDescriptor ();
				getUrl.Parameters [0x2d2d2d2d] = new NSAppleEventDescriptor { StringValue = url }; // '----', the direct object
				NSAppleEventManager.SharedAppleEventManager.Dispatch (AEEventClass.Internet, AEEventID.GetUrl, getUrl);
			}
			Thread.Sleep (Timeout.Infinite);
		}

		public void ActivateIgnoringOtherApps (bool flag)
		{
			Active = true;
		}
	}

	[Flags]
	public enum NSWindowStyle
	{
		Titled = 1,
		Closable = 2,
		Resizable = 8
	}

	public enum NSBackingStore
	{
		Retained = 0
	}

	public class NSWindow : NSObject
	{
		protected NSWindow (IntPtr handle) : base (handle)
		{
		}

		public NSWindow (NSCoder coder)
		{
		}

		public NSWindow (CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
		{
			Frame = contentRect;
			ContentView = new NSView (contentRect);
		}

		public event EventHandler WillClose;

		public string Title { get; set; } = "";
		public CGRect Frame { get; internal set; }
		public CGSize MinSize { get; set; }
		public NSView ContentView { get; set; }
		public bool IsKeyWindow { get; private set; }
		public bool IsVisible => NSApplication.SharedApplication.Windows.Contains (this);

		// The content view follows the frame; its subviews pinned to the top (flexible bottom margin) keep their distance to it.
		public void SetFrame (CGRect frameRect, bool display)
		{
			var heightChange = frameRect.Height - Frame.Height;
			Frame = frameRect;
			foreach (var view in ContentView.Subviews.Where (v => v.AutoresizingMask.HasFlag (NSViewResizingMask.MinYMargin)))
				view.SetFrameOrigin (new CGPoint (view.Frame.X, view.Frame.Y + heightChange));
		}

		public void MakeKeyWindow ()
		{
			foreach (var window in NSApplication.SharedApplication.Windows)
				window.IsKeyWindow = false;
			IsKeyWindow = true;
		}

		public void MakeKeyAndOrderFront (NSObject sender)
		{
			var windows = NSApplication.SharedApplication.windows;
			lock (windows) {
				if (windows.Contains (this))
					windows.Remove (this);
				else
					Console.WriteLine ("[window] {0}: {1}", Title, string.Join (" | ", Texts (ContentView).Where (text => text != "")));
				windows.Add (this);
			}
			MakeKeyWindow ();
		}

		static IEnumerable<string> Texts (NSView view)
		{
			if (view == null || view.Hidden)
				return new string [0];
			var own = view is NSButton button ? button.Title : view is NSControl control ? control.StringValue : view is NSTextView text ? text.Value : "";
			return new [] { own }.Concat (view.Subviews.SelectMany (Texts));
		}

		public void Close ()
		{
			lock (NSApplication.SharedApplication.windows)
				NSApplication.SharedApplication.windows.Remove (this);
			IsKeyWindow = false;
			WillClose?.Invoke (this, EventArgs.Empty);
		}
	}

	public class NSWindowController : NSObject
	{
		readonly string windowNibName;
		NSWindow window;

		protected NSWindowController (IntPtr handle) : base (handle)
		{
		}

		public NSWindowController (NSCoder coder)
		{
		}

		public NSWindowController (string windowNibName)
		{
			this.windowNibName = windowNibName;
		}

		// Loads the nib, with this controller as its File's Owner, when first read.
		public NSWindow Window {
			get {
				lock (this)
					if (window == null && windowNibName != null)
						NibLoader.Load (windowNibName, this);
				return window;
			}
			set { window = value; }
		}

		public void ShowWindow (NSObject sender)
		{
			Window.MakeKeyAndOrderFront (sender);
		}
	}
}
