using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using AlveNix.Cag.Core.Agent;
using AppKit;
using Xunit;
using static Tray_Mac.Helpers;

namespace Tray_Mac
{
	public class SupportRequestTests
	{
		static string TempFile (string name) => Path.Combine (Path.GetTempPath (), name);

		/// <summary>
		/// Clicks Submit and waits until the progress label no longer says it is submitting. It
		/// then closes the progress window and returns the final text.
		/// </summary>
		static string Submit (SupportRequestWindow form)
		{
			Outlet<NSButton> (form, "btnSubmit").PerformClick (null);
			Assert.False (form.IsVisible);
			WaitFor (() => Shown<TicketSubmitInProgressWindow> () != null && Outlet<NSTextField> (Shown<TicketSubmitInProgressWindow> (), "contentLabel").StringValue != "Submitting your request…");
			var progress = Shown<TicketSubmitInProgressWindow> ();
			Outlet<NSButton> (progress, "btnClose").PerformClick (null);
			Assert.False (progress.IsVisible);
			return Outlet<NSTextField> (progress, "contentLabel").StringValue;
		}

		[Fact]
		public void RequestSupportOpensFormWithScreenshotAndSubmitsTicket ()
		{
			// Brand settings make Phone mandatory and hide Email.
			Brand ("TicketFormLogo", "TicketPhoneOptions=mandatory", "TicketEmailOptions=hide");
			var requestSupport = (NSButton)new MainWindowController ().Window.ContentView.Subviews [0];
			requestSupport.PerformClick (null);
			var form = Shown<SupportRequestWindow> ();
			var screenshot = Outlet<NSTextField> (form, "lblP1").StringValue;
			// The screen capture is added as the first picture: a JPEG in the temp AlveNix folder,
			// named as lblP1 shows.
			using (var image = Image.FromFile (Path.Combine (Path.GetTempPath (), "AlveNix", screenshot))) {
				Assert.Equal (ImageFormat.Jpeg, image.RawFormat);
				Assert.Equal (new Size (1280, 800), image.Size);
			}
			// Mandatory fields end with "*": Phone because of the brand, and the others without
			// any brand setting.
			Assert.Equal (new [] { "Summary*", "Name*", "Phone*", "Description*", "Screenshots (optional)" },
				new [] { "labelSummary", "labelName", "labelPhoneNumber", "labelDescription", "labelScreenshots" }.Select (label => Outlet<NSTextField> (form, label).StringValue));
			Assert.True (Outlet<NSBox> (form, "boxEmail").Hidden);
			// Stacked from the bottom, the hidden box left out, the logo on top, and the window fitted to them.
			Assert.Equal (new [] { 50.0, 220, 280, 580 }, new [] { "boxScreenshots", "boxPhoneNumber", "boxName", "boxSummary" }.Select (box => (double)Outlet<NSBox> (form, box).Frame.Y));
			Assert.Equal (640.0, (double)Outlet<NSImageView> (form, "imgFormLogo").Frame.Y);
			Assert.Equal (720.0, (double)form.Frame.Height);
			Assert.False (Outlet<NSBox> (form, "boxPhoneNumber").Hidden);
			Assert.NotNull (Outlet<NSImageView> (form, "imgFormLogo").Image);

			// A picture over 5 MB is refused; one that fits is added, and can be removed.
			File.WriteAllBytes (TempFile ("big.png"), new byte [5 * 1024 * 1024 + 1]);
			using (var bitmap = new Bitmap (300, 600))
				bitmap.Save (TempFile ("small.png"), ImageFormat.Png);
			// The file is one byte over 5 × 1024 × 1024 = 5,242,880 bytes, so it is refused and
			// slot 2 stays hidden.
			NSOpenPanel.Picks.Enqueue (TempFile ("big.png"));
			Outlet<NSButton> (form, "btnChooseFile").PerformClick (null);
			Assert.True (Outlet<NSBox> (form, "grpP2").Hidden);
			NSOpenPanel.Picks.Enqueue (TempFile ("small.png"));
			Outlet<NSButton> (form, "btnChooseFile").PerformClick (null);
			Assert.False (Outlet<NSBox> (form, "grpP2").Hidden);
			Assert.Equal ("small.png", Outlet<NSTextField> (form, "lblP2").StringValue);
			Assert.NotNull (Outlet<NSButton> (form, "btnImg2").Image);
			// The third picture fills the last slot, which disables the chooser.
			NSOpenPanel.Picks.Enqueue (TempFile ("small.png"));
			Outlet<NSButton> (form, "btnChooseFile").PerformClick (null);
			Assert.False (Outlet<NSButton> (form, "btnChooseFile").Enabled);
			// Removing pictures 3 and 2 hides slot 2 and enables the chooser again.
			Outlet<NSButton> (form, "btnP3").PerformClick (null);
			Outlet<NSButton> (form, "btnP2").PerformClick (null);
			Assert.True (Outlet<NSBox> (form, "grpP2").Hidden);
			Assert.True (Outlet<NSButton> (form, "btnChooseFile").Enabled);

			// A mandatory field left empty turns red, and nothing is sent.
			var tickets = GuiService.Tickets.Count;
			Outlet<NSTextField> (form, "textSummary").StringValue = "Printer jams";
			Outlet<NSTextField> (form, "textName").StringValue = "Ann Lee";
			Outlet<NSTextField> (form, "textPhoneNumber").StringValue = "";
			Outlet<NSButton> (form, "btnSubmit").PerformClick (null);
			// An empty mandatory field turns red, and a filled one stays white.
			Assert.Equal (NSColor.Red, Outlet<NSTextField> (form, "textPhoneNumber").BackgroundColor);
			Assert.Equal (NSColor.White, Outlet<NSTextField> (form, "textSummary").BackgroundColor);
			Assert.True (form.IsVisible);
			// No ticket reaches the agent while a mandatory field is empty.
			Assert.Equal (tickets, GuiService.Tickets.Count);

			Outlet<NSTextField> (form, "textPhoneNumber").StringValue = "555 0100";
			var confirmation = Submit (form);
			var ticket = GuiService.Tickets.Last ();
			// The confirmation shows the number the agent gave the ticket.
			Assert.Equal ("Thank you. Your request was received." + System.Environment.NewLine + "Ticket number: " + ticket.Number, confirmation);
			// Urgency and impact are Medium when the form sets neither.
			Assert.Equal (new [] { "Printer jams", "Medium", "Medium" }, new [] { ticket.Summary, ticket.Urgency, ticket.Impact });
			Assert.Contains ("Name: Ann Lee", ticket.Description);
			// Only the screenshot is attached, because both added pictures were removed.
			Assert.Equal (new [] { screenshot }, ticket.Attachments.Keys);

			// The next form remembers the user's details; a send that fails says so.
			requestSupport.PerformClick (null);
			form = Shown<SupportRequestWindow> ();
			// Name and phone are filled in from the previous submission.
			Assert.Equal (new [] { "Ann Lee", "555 0100" }, new [] { "textName", "textPhoneNumber" }.Select (field => Outlet<NSTextField> (form, field).StringValue));
			Outlet<NSTextField> (form, "textSummary").StringValue = "Screen flickers";
			// Restored in finally, because the flag is shared by every test.
			GuiService.AgentReachable = false;
			try {
				Assert.Equal ("Your request could not be sent." + System.Environment.NewLine + "Please try again later.", Submit (form));
			} finally {
				GuiService.AgentReachable = true;
			}
		}
	}
}
