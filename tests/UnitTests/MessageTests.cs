using System;
using System.Linq;
using AlveNix.Cag.Core.Agent;
using AppKit;
using Xunit;
using static Tray_Mac.Helpers;

namespace Tray_Mac
{
	public class MessageTests
	{
		[Fact]
		public void ChatWindowShowsTechnicianMessagesAndSendsReplies ()
		{
			// Created before any delivery, because the deliveries below need an open tray to
			// receive them.
			new MainWindowController ();
			GuiService.DeliverChatMessage ("s1", new AlveNix.Cag.Core.Agent.ChatMessage { UserName = "Tech One", Text = "Hello" });
			GuiService.DeliverChatMessage ("s1", new AlveNix.Cag.Core.Agent.ChatMessage { UserName = "Tech One", Text = "Can I help?" });
			// Single: both messages of session s1 must land in one window.
			var chat = NSApplication.SharedApplication.Windows.OfType<ChatWindow> ().Single (w => w.SessionId == "s1");
			Assert.Equal ("Chat with Tech One", chat.Title);
			var table = Outlet<NSTableView> (chat, "tvMessages");
			// Each row has three cells: initials, text and time. A cell is either the text field
			// itself or a view whose first subview is that field. For example, row 2, column 1 is
			// subview 7.
			Func<int, int, NSTextField> cell = (row, column) => table.Subviews [row * 3 + column] as NSTextField ?? (NSTextField)table.Subviews [row * 3 + column].Subviews [0];
			Func<int, string[]> texts = row => Enumerable.Range (0, 3).Select (column => cell (row, column).StringValue).ToArray ();
			// The first message of a run shows the sender's initials ("Tech One" gives "TO"). A
			// second message from the same sender shows none.
			Assert.Equal (new [] { "TO", "Hello", "" }, texts (0));
			Assert.Equal (new [] { "", "Can I help?", "" }, texts (1));
			Assert.Equal (NSColor.FromRgb (220, 232, 244), cell (0, 1).BackgroundColor);
			GuiService.DeliverChatMessage ("s2", new AlveNix.Cag.Core.Agent.ChatMessage { UserName = "bob", Text = "Hi" });
			var other = NSApplication.SharedApplication.Windows.OfType<ChatWindow> ().Single (w => w.SessionId == "s2");
			// A one-word name gives its first two letters, upper-cased: "bob" gives "BO".
			Assert.Equal ("BO", ((NSTextField)Outlet<NSTableView> (other, "tvMessages").Subviews [0]).StringValue);
			// The s2 message opened its own window, so s1 still has 2 rows × 3 cells.
			Assert.Equal (2 * 3, table.Subviews.Length);

			var message = Outlet<NSTextField> (chat, "txtMessage");
			var send = Outlet<NSButton> (chat, "btnSendMessage");
			message.StringValue = "Yes please";
			send.PerformClick (null);
			message.StringValue = "Thanks";
			message.DidEndEditing (null);
			send.PerformClick (null);
			// Exactly two replies: ending the edit and then clicking must not send "Thanks" twice.
			Assert.Equal (new [] { "Yes please", "Thanks" }, GuiService.ChatMessages.Where (m => m.Key == "s1").Select (m => m.Value.Text));
			// Replies are signed with the local account name.
			Assert.Equal (System.Environment.UserName, GuiService.ChatMessages.Last ().Value.UserName);
			Assert.Equal (4 * 3, table.Subviews.Length);
			Assert.Equal ("Yes please", texts (2) [1]);
			// The third column holds the time of a sent reply.
			Assert.NotEmpty (texts (2) [2]);
			Assert.Equal (NSColor.FromRgb (228, 228, 228), cell (2, 1).BackgroundColor);

			// The reachability flag is static and shared, so finally restores it for the tests
			// that follow.
			GuiService.AgentReachable = false;
			try {
				message.StringValue = "Lost";
				send.PerformClick (null);
			} finally {
				GuiService.AgentReachable = true;
			}
			// A failed send adds one red row (row 4, after the two replies) that shows the text
			// with a prefix.
			Assert.Equal ("Delivery failed: Lost", texts (4) [1]);
			Assert.Equal (NSColor.FromRgb (176, 0, 32), cell (4, 1).BackgroundColor);
		}

		[Fact]
		public void UserMessageWindowShowsSubjectAndTextAndCloses ()
		{
			new MainWindowController ();
			GuiService.DeliverUserMessage (new UserMessage { Subject = "Maintenance", Message = "Restart tonight" });
			var window = Shown<UserMessageWindow> ();
			var view = (UserMessageView)window.ContentView;
			Assert.Equal ("Message: Maintenance", window.Title);
			Assert.Equal ("Maintenance", view.SubjectTextField.StringValue);
			Assert.Equal ("Restart tonight", view.MessageTextView.Value);
			Assert.Equal ("Close", view.CloseButton.Title);
			view.CloseButton.PerformClick (null);
			Assert.False (window.IsVisible);

			// With no subject, the title keeps its prefix and the subject field is empty.
			GuiService.DeliverUserMessage (new UserMessage { Message = "No subject" });
			Assert.Equal ("Message: ", Shown<UserMessageWindow> ().Title);
			Assert.Equal ("", ((UserMessageView)Shown<UserMessageWindow> ().ContentView).SubjectTextField.StringValue);
		}
	}
}
