/*
 * Carries one chat message through a send: the agent message, its session, whether it is the local
 * user's, delivery outcome, date and any delivery exception. ChatArgs pairs it with a mode for
 * events.
 */
using System;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
	public class ChatMessageState
	{
		public AlveNix.Cag.Core.Agent.ChatMessage Message { get; set; }
		public string RemoteSession { get; set; }
		public bool Mine { get; set; }
		public bool Delivered { get; set; }
		public DateTime Date { get; set; }
		public Exception DeliveryException { get; set; }
	} 
	public class ChatArgs:EventArgs
	{
		public readonly MessageMode Mode;
		public readonly ChatMessageState MessageState;
		public ChatArgs (MessageMode mode, ChatMessageState messageState)
		{
			Mode = mode;
			MessageState = messageState;
		}
	}
}
