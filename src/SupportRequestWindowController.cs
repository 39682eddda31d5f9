/*
 * Loads the SupportRequestWindow nib and exposes its window typed as SupportRequestWindow. Every
 * constructor routes through Initialize, so shared setup belongs there.
 */
using System;
using System.CodeDom.Compiler;
using Foundation;
namespace Tray_Mac
{
	[Register ("SupportRequestWindowController")]
	public class SupportRequestWindowController : AppKit.NSWindowController
	{
		public SupportRequestWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public SupportRequestWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public SupportRequestWindowController () : base ("SupportRequestWindow")
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		new public SupportRequestWindow Window {
			get { return (SupportRequestWindow)base.Window; }
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
