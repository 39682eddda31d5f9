/*
 * Holds one chat line for display: remote user name, text, local user name, a preformatted time
 * string and delivery status. The full constructor trims each string and keeps nulls as null,
 * while the property setters store values untrimmed.
 */
using System;

namespace Tray_Mac
{
	public class ChatMessage
	{
		string _other = "";
		public string Other {
			get { return _other; }
			set { _other = value; }
		}

		string _message = "";
		public string Message {
			get { return _message; }
			set { _message = value; }
		}

		string _me = "";
		public string Me {
			get { return _me; }
			set { _me = value; }
		}

		string _time = "";
		public string Time {
			get { return _time; }
			set { _time = value; }
		}

		/// <summary>
		/// Defaults to true, so a message built with the parameterless constructor shows as
		/// delivered unless this is set.
		/// </summary>
		public Boolean Delivered = true;

		public ChatMessage ()
		{
		}

		public ChatMessage (string other, string message, string me, string time, bool delivered)
		{
			_other = other == null ? null : other.Trim ();
			_message = message == null ? null : message.Trim ();
			_me = me == null ? null : me.Trim ();
			_time = time == null ? null : time.Trim ();
			Delivered = delivered;
		}
	}
}
