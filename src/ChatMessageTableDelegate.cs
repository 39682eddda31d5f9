/*
 * Builds and sizes the rows of the chat table from the shared data source's message list. The
 * message column gets a vertical stack with a text field over a time field, and the other columns
 * get one centred text field showing a sender's initials. A view is created once per identifier
 * and then reused, so each call resets the content and colours of a reused view. Row height is
 * measured from the same text the message column shows, so both places must build the
 * delivery-failure prefix the same way.
 */
using AppKit;
using Foundation;
using System;
using System.Drawing;
using System.Linq;

namespace Tray_Mac
{
	public class ChatMessageTableDelegate: NSTableViewDelegate
	{
		private const string CellIdentifier = "OwnerCell";
		private const string MessageCellIdentifier = "MessageCell";
		private const string ColumnTitleMessage = "ColumnMessage";

		ChatMessageDataSource DataSource;

		NSColor meColor = NSColor.FromRgb (228, 228, 228);
		NSColor otherColor = NSColor.FromRgb (220, 232, 244);
		// 176:00:32 - Copied form HTML5 client
		NSColor errorColor = NSColor.FromRgb (176, 0, 32);
		NSColor foreColor = NSColor.FromRgb (102, 102, 102);

		/// <summary>
		/// A 1x1 bitmap gives a Graphics surface that is used only to measure text for row heights,
		/// and it lives as long as the delegate.
		/// </summary>
		Graphics graphics = Graphics.FromImage(new Bitmap(1,1));

		public ChatMessageTableDelegate ()
		{
		}

		public ChatMessageTableDelegate (ChatMessageDataSource datasource)
		{
			DataSource = datasource;
		}

		/// <summary>
		/// Measures the displayed text, failure prefix included, in Arial 13 wrapped at a width of
		/// 445, then adds 18. For example, a measured height of 32 gives a row of 50.
		/// </summary>
		public override nfloat GetRowHeight (NSTableView tableView, nint row)
		{
			var model = DataSource.Messages [(int)row];

			var deliveryFailed = model.Delivered ? string.Empty : Localization.LocStr("chat.delivery.failed", "") + ": ";
			var message = deliveryFailed + model.Message;
			SizeF heightFlex = graphics.MeasureString (message, new Font("Arial", 13), 445);
			return heightFlex.Height + 18;
		}

		// Called everytime a new item is added to the table.
		public override NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// Every column whose title is not ColumnMessage shares the owner-cell identifier, so
			// ColumnOther and ColumnMe reuse the same kind of view.
			string cellId = tableColumn.Title == ColumnTitleMessage ? MessageCellIdentifier : CellIdentifier;
			NSView view = tableView.MakeView (cellId, this);

			NSTextField textField = null;
			NSTextField timeField = null;

			// Only called initially, subsequently the table uses the reuse mechanism.
			if (view == null) {
				if (tableColumn.Title == ColumnTitleMessage) {
					view = new NSStackView ();
					var stack = view as NSStackView;
					// Setting the identifier lets MakeView return this stack for later rows
					// instead of null.
					stack.Identifier = MessageCellIdentifier;
					stack.Orientation = NSUserInterfaceLayoutOrientation.Vertical;

					// Stack view 1st view. The actual text.
					textField = new NSTextField ();
					textField.Font = NSFont.FromFontName ("Arial", 13);
					textField.BackgroundColor = NSColor.Clear;
					textField.Bordered = false;
					textField.Selectable = false;
					textField.Editable = false;

					// This allows text formatting such as RTF.
					textField.AllowsEditingTextAttributes = true;
					textField.UsesSingleLineMode = false;
					textField.Alignment = NSTextAlignment.Justified;

					// Stack view 2nd view. Time helper text.
					timeField = new NSTextField ();
					timeField.Font = NSFont.FromFontName ("Arial", 10);
					timeField.BackgroundColor = NSColor.Clear;
					timeField.Bordered = false;
					timeField.Selectable = false;
					timeField.Editable = false;

					// This allows text formatting such as RTF.
					timeField.AllowsEditingTextAttributes = true;
					timeField.Alignment = NSTextAlignment.Right;

					// The text field must be subview 0 and the time field subview 1, because a
					// reused stack is read back by position below.
					stack.AddView (textField, NSStackViewGravity.Leading);
					stack.AddView (timeField, NSStackViewGravity.Trailing);
					stack.Alignment = NSLayoutAttribute.Width;
					stack.Spacing = 0;
					stack.Distribution = NSStackViewDistribution.Fill;
					stack.SetHuggingPriority (1000.0f, NSLayoutConstraintOrientation.Horizontal);
				} else {
					// Setup view height here in its initial state, and it's all set for all rows.
					// So the control has to make sense for all the rows.
					view = new NSTextField ();
					var textfield = view as NSTextField;
					textfield.Alignment = NSTextAlignment.Center;
					textfield.Identifier = CellIdentifier;
					textfield.BackgroundColor = NSColor.Clear;
					textfield.Bordered = false;
					textfield.Selectable = false;
					textfield.Editable = false;

					// This allows text formatting such as RTF.
					textfield.AllowsEditingTextAttributes = true;
					textfield.UsesSingleLineMode = false;
				}
			}

			// Grab the item.
			var item = DataSource.Messages [(int)row];
			if (tableColumn.Title == ColumnTitleMessage) {
				// The container stackview
				var stack = view as NSStackView;

				// On reuse both locals are still null, so the fields are recovered from the stack
				// by index. A stack built in this call already has them set.
				if (textField == null)
				{
				// Get the views out of the stack view.
					textField = stack.Subviews[0] as NSTextField;
				}
				if (timeField == null)
				{
				timeField = stack.Subviews[1] as NSTextField;
				}

				// Set the actual content.
				var deliveryFailed = item.Delivered ? string.Empty : Localization.LocStr("chat.delivery.failed", "") + ": ";
				textField.StringValue = deliveryFailed + item.Message;
				timeField.StringValue = item.Time;

				// An empty Other marks the local user's message and gives the me colour. A named
				// sender gives the other colour.
				if (!string.IsNullOrEmpty(item.Other)) {
					textField.BackgroundColor = otherColor;
					timeField.BackgroundColor = otherColor;
				} else {
					textField.BackgroundColor = meColor;
					timeField.BackgroundColor = meColor;
				}

				// Text colour is reset on every call because a reused view may still carry white
				// text from a failed message.
				textField.TextColor = foreColor;
				timeField.TextColor = foreColor;

				// This runs after the sender colours, so a failed delivery overrides them.
				if (!item.Delivered) 
				{
					textField.BackgroundColor = errorColor;
					timeField.BackgroundColor = errorColor;
					textField.TextColor = NSColor.White;
					timeField.TextColor = NSColor.White;
				}
			} else {
				var textfield = view as NSTextField;

				// Initials appear only on the first of consecutive rows with the same name. For
				// Other values Ann, Ann, Bob the column shows AN, blank, BO, and row 0 always
				// shows its initials.
				var otherPrevious = row > 0 && DataSource.Messages [(int)(row - 1)].Other == item.Other;
				var mePrevious = row > 0 && DataSource.Messages [(int)(row - 1)].Me == item.Me;

				// Cleared first, because a reused field may still hold another row's initials and
				// colour.
				textfield.StringValue = string.Empty;
				textfield.BackgroundColor = NSColor.White;

				// A title other than these two leaves the field blank and white.
				switch (tableColumn.Title) {
				case "ColumnOther":
					if (!otherPrevious) 
					{
						textfield.StringValue = GetShortForm (item.Other);
						if (!string.IsNullOrEmpty (item.Other)) {
							textfield.BackgroundColor = otherColor;
						}
					}
					break;

				case "ColumnMe":
					if (!mePrevious) 
					{
						textfield.StringValue = GetShortForm (item.Me);
						if (!string.IsNullOrEmpty (item.Me)) {
							textfield.BackgroundColor = meColor;
						}
					}
					break;
				}

				textfield.TextColor = foreColor;
				textfield.SizeToFit ();
			}
			return view;
		}

		/// <summary>
		/// Returns up to two upper-case initials: the first character plus the first character
		/// after the first space, or else the second character. For example, "ann lee" gives AL,
		/// "bob" gives BO, "x" gives X, and null or empty gives an empty string.
		/// </summary>
		string GetShortForm(string userName)
		{
			string shortForm = "";
			if (string.IsNullOrEmpty (userName))
				return shortForm;

			userName = userName.ToUpper ();
			shortForm = userName [0].ToString ();

			if (userName.Contains (" ")) {
				// The substring starts at the space and Trim removes it. A name like "ann "
				// therefore trims to empty and yields only A.
				userName = userName.Substring (userName.IndexOf (" ", StringComparison.OrdinalIgnoreCase)).Trim ();
				if (!string.IsNullOrEmpty(userName))
					shortForm += userName [0].ToString ();
			} else
			{
				if (userName.Length > 1)
					shortForm += userName [1].ToString ();
			}

			return shortForm;
		}
	}
}
