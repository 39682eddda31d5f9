using Foundation;
using System.CodeDom.Compiler;

namespace Tray_Mac
{
	partial class ChatWindow
	{
		[Outlet]
		AppKit.NSButton btnSendMessage { get; set; }

		[Outlet]
		AppKit.NSTableColumn ColumnMe { get; set; }


		[Outlet]
		AppKit.NSTableColumn ColumnMessage { get; set; }

		[Outlet]
		AppKit.NSTableColumn ColumnOther { get; set; }

		[Outlet]
		AppKit.NSOutlineView ovTable { get; set; }

		[Outlet]
		AppKit.NSTableView tvMessages { get; set; }

		[Outlet]
		AppKit.NSTextField txtMessage { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (btnSendMessage != null) {
				btnSendMessage.Dispose ();
				btnSendMessage = null;
			}

			if (ColumnMe != null) {
				ColumnMe.Dispose ();
				ColumnMe = null;
			}

			if (ColumnMessage != null) {
				ColumnMessage.Dispose ();
				ColumnMessage = null;
			}

			if (ColumnOther != null) {
				ColumnOther.Dispose ();
				ColumnOther = null;
			}

			if (ovTable != null) {
				ovTable.Dispose ();
				ovTable = null;
			}

			if (tvMessages != null) {
				tvMessages.Dispose ();
				tvMessages = null;
			}

			if (txtMessage != null) {
				txtMessage.Dispose ();
				txtMessage = null;
			}
		}
	}
}
