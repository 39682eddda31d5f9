using System;
using System.Collections.Generic;
using AlveNix.Cag.Core.Agent;
using AlveNix.Cag.Core.Tray;
using NLog;

namespace Tray_Mac
{
	[Foundation.Register ("MainWindowController")]
	public class MainWindowController : AppKit.NSWindowController
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger ();
		GuiService guiService;
		Dictionary<string, ChatWindowController> chatWindowControllers = new Dictionary<string, ChatWindowController> ();
		RtoInProgressWindowController rtoInProgressWindowController;

		public MainWindowController (IntPtr handle) : base (handle)
		{
		}

		[Foundation.Export ("initWithCoder:")]
		public MainWindowController (Foundation.NSCoder coder) : base (coder)
		{
		}

		public MainWindowController () : base ("MainWindow")
		{
			guiService = new GuiService ();
			guiService.ChatMessageReceived += GuiService_ChatMessageReceived;
			guiService.UserMessageReceived += GuiService_UserMessageReceived;
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		public new MainWindow Window {
			get { return (MainWindow)base.Window; }
		}

		public void View_CsmRtoRequest (object sender, CsmRtoArgs args)
		{
			guiService.RequestRto (args);
			InvokeOnMainThread (() => {
				rtoInProgressWindowController = new RtoInProgressWindowController ();
				rtoInProgressWindowController.ShowWindow (this);
			});
		}

		void GuiService_ChatMessageReceived (string sessionId, AlveNix.Cag.Core.Agent.ChatMessage message)
		{
			InvokeOnMainThread (() => {
				ChatWindowController chatWindowController;
				if (!chatWindowControllers.TryGetValue (sessionId, out chatWindowController)) {
					chatWindowController = new ChatWindowController ();
					chatWindowController.Window.SessionId = sessionId;
					chatWindowController.Window.MessageSent += ChatWindow_MessageSent;
					chatWindowControllers [sessionId] = chatWindowController;
				}
				chatWindowController.ProcessChatMessage (new ChatMessage (message.UserName, message.Text, string.Empty, DateTime.Now.ToShortTimeString (), true));
				chatWindowController.ShowWindow (this);
			});
		}

		void ChatWindow_MessageSent (object sender, ChatArgs e)
		{
			var chatWindow = (ChatWindow)sender;
			var messageState = e.MessageState;
			messageState.Message.UserName = System.Environment.UserName;
			messageState.RemoteSession = chatWindow.SessionId;
			try {
				guiService.SendChatMessage (chatWindow.SessionId, messageState.Message);
				messageState.Delivered = true;
			} catch (Exception ex) {
				Logger.Warn (ex, "Chat message not delivered");
				messageState.DeliveryException = ex;
			}
			chatWindow.MessageSentResponse (messageState);
		}

		void GuiService_UserMessageReceived (UserMessage message)
		{
			InvokeOnMainThread (() => {
				var userMessageWindow = new UserMessageWindow ();
				userMessageWindow.ProcessMessage (message);
				userMessageWindow.MakeKeyAndOrderFront (this);
			});
		}

		[Foundation.Action ("btnRequestSupportAct:")]
		void btnRequestSupportAct (Foundation.NSObject sender)
		{
			var screenshotPath = AlveNix.Cag.Core.Agent.Environment.GetTempDirFileName (true) + ".jpg";
			ImageManipulation.TakeScreenshotAndSaveToDisk (screenshotPath);

			var supportRequestWindowController = new SupportRequestWindowController ();
			supportRequestWindowController.Window.SetGuiService (guiService);
			supportRequestWindowController.Window.AddScreenshot (screenshotPath);
			supportRequestWindowController.ShowWindow (this);
		}
	}
}
