/*
 * Shows a chat conversation and turns typed text into outgoing message events. AwakeFromNib must
 * run first, because it creates the data source and wires it to the table together with the table
 * delegate. Sending raises MessageSent and clears the field without adding anything to the list.
 * The message appears only when the owner calls MessageSentResponse, which converts the state into
 * a display message for ProcessMessage.
 */
using System;

using Foundation;
using AppKit;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
	[Register ("ChatWindow")]
	public partial class ChatWindow : NSWindow
	{
		public event EventHandler<ChatArgs> MessageSent;
		ChatMessageDataSource DataSource;

		public string SessionId { get; set; }

		public ChatWindow (IntPtr handle) : base (handle)
		{

		}

		[Export ("initWithCoder:")]
		public ChatWindow (NSCoder coder) : base (coder)
		{

		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib ();

			DataSource = new ChatMessageDataSource();
			tvMessages.DataSource = DataSource;
			tvMessages.Delegate = new ChatMessageTableDelegate (DataSource);
			btnSendMessage.Title = Localization.LocStr("chat.send.button", "");
			txtMessage.PlaceholderString = Localization.LocStr("chat.message.box.placeholder", "");
			txtMessage.EditingEnded += HandleMessageEditingEnded;
		}

		public void ProcessMessage(ChatMessage message)
		{
			// Only messages with a named remote user retitle the window, so the local user's own
			// messages leave the title unchanged.
			if (!string.IsNullOrEmpty(message.Other))
			{
				Title = string.Format(Localization.LocStr("chat.window.title", ""), message.Other);
			}
			DataSource.Messages.Add (message);
			tvMessages.ReloadData ();
			tvMessages.ScrollRowToVisible (DataSource.Messages.Count - 1);
		}

		public void MessageSentResponse(ChatMessageState chatMessageState)
		{
			// Mine decides which side gets the user name, and the other side stays empty. The
			// table delegate relies on this emptiness to pick colours and initials.
			ChatMessage message = new ChatMessage()
			{
				Me = chatMessageState.Mine ? chatMessageState.Message.UserName : string.Empty,
				Message = chatMessageState.Message.Text,
				Other = !chatMessageState.Mine ? chatMessageState.Message.UserName : string.Empty ,
				Time = chatMessageState.Date.ToShortTimeString(),
				Delivered = chatMessageState.Delivered
			};

			this.ProcessMessage (message);
		}

		/// <summary>
		/// Ending an edit in the message field sends through the same path as the button.
		/// </summary>
		private void HandleMessageEditingEnded (object sender, EventArgs e)
		{
			ActionSendMessage (null);
		}

		[Action ("ActionSendMessage:")]
		void ActionSendMessage (Foundation.NSObject sender)
		{
			// Empty text sends nothing.
			if (string.IsNullOrEmpty (txtMessage.StringValue))
				return;
							
			var message = new AlveNix.Cag.Core.Agent.ChatMessage () { Text = txtMessage.StringValue };

			var messageState = new ChatMessageState () {
				Message = message,
				Mine = true,
				Date = DateTime.Now
			};

			MessageSent?.Invoke (this, new ChatArgs(MessageMode.Chat, messageState));
			txtMessage.StringValue = string.Empty;
		}
	}
}
