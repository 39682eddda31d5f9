using System.CodeDom.Compiler;
using Foundation;
using AppKit;
namespace Tray_Mac
{
    partial class TicketSubmitInProgressWindow
    {
        [Outlet]
        AppKit.NSTextField contentLabel { get; set; }

        [Outlet]
        NSButton btnClose { get; set; }

        [Outlet]
        NSImageView brandingLogo { get; set; }

        [Outlet]
        NSProgressIndicator progressBar { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (contentLabel != null) {
                contentLabel.Dispose ();
                contentLabel = null;
            }

            if (btnClose != null) {
                btnClose.Dispose ();
                btnClose = null;
            }

            if (brandingLogo != null) {
                brandingLogo.Dispose ();
                brandingLogo = null;
            }

            if (progressBar != null) {
                progressBar.Dispose ();
                progressBar = null;
            }
        }
    }
}
