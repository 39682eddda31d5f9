// Stand-in for AlveNix.Cag.Core.Agent.GuiService, the tray's link to the agent service.
// The agent's side is played by the static members: it talks to the tray that connected last,
// keeps what the tray hands it, and is unreachable while AgentReachable is false.
using System;
using System.Collections.Generic;
using System.Linq;
using AlveNix.Cag.Core.Tray;
using NLog;

namespace AlveNix.Cag.Core.Agent
{
	public class GuiService
	{
		static readonly Logger Logger = LogManager.GetCurrentClassLogger ();
		static readonly Guid device = Guid.NewGuid ();
		static GuiService tray;

		public static bool AgentReachable { get; set; } = true;
		public static List<CsmRtoArgs> RtoRequests { get; } = new List<CsmRtoArgs> ();
		public static List<KeyValuePair<string, ChatMessage>> ChatMessages { get; } = new List<KeyValuePair<string, ChatMessage>> ();
		public static List<SupportRequest.TicketInfo> Tickets { get; } = new List<SupportRequest.TicketInfo> ();

		public static void DeliverChatMessage (string sessionId, ChatMessage message) => tray?.ChatMessageReceived?.Invoke (sessionId, message);

		public static void DeliverUserMessage (UserMessage message) => tray?.UserMessageReceived?.Invoke (message);

		public GuiService ()
		{
			tray = this;
		}

		public event Action<string, ChatMessage> ChatMessageReceived;
		public event Action<UserMessage> UserMessageReceived;

		public Guid DeviceUid => device;

		void CheckReachable ()
		{
			if (!AgentReachable)
				throw new InvalidOperationException ("The agent service cannot be reached");
		}

		public void RequestRto (CsmRtoArgs args)
		{
			Logger.Info ("Remote takeover requested by {0} on {1}", args.UserName, args.HostName);
			lock (RtoRequests)
				RtoRequests.Add (args);
		}

		public void SendChatMessage (string sessionId, ChatMessage message)
		{
			CheckReachable ();
			lock (ChatMessages)
				ChatMessages.Add (new KeyValuePair<string, ChatMessage> (sessionId, message));
		}

		public SupportRequest.TicketInfo CreatePsaTicket (string summary, string description, string urgency, string impact, string name, string email, string phone,
			byte[] image0, byte[] image1, byte[] image2, string image0Name, string image1Name, string image2Name)
		{
			var ticket = new SupportRequest.TicketInfo { Summary = summary, Description = description, Urgency = urgency, Impact = impact, Name = name, Email = email, Phone = phone };
			foreach (var image in new [] { Tuple.Create (image0Name, image0), Tuple.Create (image1Name, image1), Tuple.Create (image2Name, image2) })
				if (image.Item2.Length > 0)
					ticket.Attachments [image.Item1] = image.Item2;
			return ticket;
		}

		public void SendPsaTicket (SupportRequest.TicketInfo ticket)
		{
			CheckReachable ();
			lock (Tickets) {
				ticket.Number = Tickets.Count + 1;
				ticket.DateCreated = DateTime.Now;
				ticket.DeviceUid = DeviceUid;
				Tickets.Add (ticket);
			}
		}

		public IEnumerable<ticketDto> FetchTicketsForDevice (Guid deviceUid)
		{
			CheckReachable ();
			lock (Tickets)
				return Tickets.Where (t => t.DeviceUid == deviceUid).OrderByDescending (t => t.Number)
					.Select (t => new ticketDto { summary = t.Summary, dateCreated = t.DateCreated, number = t.Number }).ToList ();
		}

		public void Log (RemoteLogLevel level, Exception exception, string message)
		{
			Logger.Log (LogLevel.FromString (level.ToString ()), exception, message);
		}
	}

	public enum RemoteLogLevel
	{
		Error
	}

	public class ChatMessage
	{
		public string UserName { get; set; }
		public string Text { get; set; }
	}

	public class UserMessage
	{
		public string Subject { get; set; }
		public string Message { get; set; }
	}

	public static class SupportRequest
	{
		public class TicketInfo
		{
			public string Summary { get; set; }
			public string Description { get; set; }
			public string Urgency { get; set; }
			public string Impact { get; set; }
			public string Name { get; set; }
			public string Email { get; set; }
			public string Phone { get; set; }
			public Dictionary<string, byte[]> Attachments { get; } = new Dictionary<string, byte[]> ();
			public int Number { get; set; }
			public DateTime DateCreated { get; set; }
			public Guid DeviceUid { get; set; }
		}
	}

	public class ticketDto
	{
		public string summary;
		public DateTime dateCreated;
		public int number;
	}
}
