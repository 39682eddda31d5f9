// Stand-in for AlveNix.Cag.Core.Tray: the remote-takeover link's arguments.
using System;
using System.Linq;

namespace AlveNix.Cag.Core.Tray
{
	// Parses <scheme>://<any>?UserName=..&LoginSession=..&CagId=..&HostName=..&CommsType=..&DeviceKey=..
	public class TunnelAgentArgs
	{
		public TunnelAgentArgs (string url)
		{
			var values = new Uri (url).Query.TrimStart ('?').Split (new [] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select (pair => pair.Split (new [] { '=' }, 2))
				.ToDictionary (pair => pair [0], pair => Uri.UnescapeDataString (pair.Length > 1 ? pair [1] : ""));
			string Value (string name) => values.TryGetValue (name, out var value) && value != "" ? value : throw new ArgumentException ("The URL has no " + name, nameof (url));
			UserName = Value (nameof (UserName));
			LoginSession = Value (nameof (LoginSession));
			CagId = Value (nameof (CagId));
			HostName = Value (nameof (HostName));
			CommsType = Value (nameof (CommsType));
			DeviceKey = Value (nameof (DeviceKey));
		}

		public string UserName { get; }
		public string LoginSession { get; }
		public string CagId { get; }
		public string HostName { get; }
		public string CommsType { get; }
		public string DeviceKey { get; }
	}

	public class CsmRtoArgs : EventArgs
	{
		public CsmRtoArgs (string userName, string loginSession, string cagId, string hostName, string commsType, string deviceKey)
		{
			UserName = userName;
			LoginSession = loginSession;
			CagId = cagId;
			HostName = hostName;
			CommsType = commsType;
			DeviceKey = deviceKey;
		}

		public string UserName { get; }
		public string LoginSession { get; }
		public string CagId { get; }
		public string HostName { get; }
		public string CommsType { get; }
		public string DeviceKey { get; }
	}
}
