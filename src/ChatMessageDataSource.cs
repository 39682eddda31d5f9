/*
 * Gives the chat table its row count from a public message list that callers fill and the table
 * delegate reads by row index.
 */
using System;
using AppKit;
using System.Collections.Generic;
using Foundation;

namespace Tray_Mac
{
	public class ChatMessageDataSource : NSTableViewDataSource
	{
		public List<ChatMessage> Messages = new List<ChatMessage>();

		public ChatMessageDataSource ()
		{
			
		}

		public override nint GetRowCount (NSTableView tableView)
		{
			return Messages.Count;
		}

	}
}
