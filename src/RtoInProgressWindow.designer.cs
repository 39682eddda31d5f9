using System.CodeDom.Compiler;
using Foundation;
using AppKit;
namespace Tray_Mac
{
	partial class RtoInProgressWindow
	{
		[Outlet]
		AppKit.NSTextField inProgressLabel { get; set; }

		[Outlet]
		NSButton btnHide { get; set; }

		[Outlet]
		NSImageView primaryLogo { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (inProgressLabel != null) {
				inProgressLabel.Dispose ();
				inProgressLabel = null;
			}

			if (btnHide != null) {
				btnHide.Dispose ();
				btnHide = null;
			}

			if (primaryLogo != null) {
				primaryLogo.Dispose ();
				primaryLogo = null;
			}
		}
	}
}
