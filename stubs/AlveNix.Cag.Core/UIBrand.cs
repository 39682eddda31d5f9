// Stand-in for AlveNix.Cag.Core's branding: options from <dir>/brand.ini (Name=Value lines),
// images from <dir>/<PropertyName>.png (<dir>/PrimaryIcon.ico), a fresh one on each read.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace AlveNix.Cag.Core.Agent
{
	public class UIBrand
	{
		readonly string dir;
		readonly Dictionary<string, string> options = new Dictionary<string, string> ();

		public UIBrand (string dir)
		{
			this.dir = dir;
			var ini = Path.Combine (dir, "brand.ini");
			foreach (var line in File.Exists (ini) ? File.ReadAllLines (ini) : new string [0]) {
				var split = line.IndexOf ('=');
				if (split > 0)
					options [line.Substring (0, split).Trim ()] = line.Substring (split + 1).Trim ();
			}
		}

		string Option ([CallerMemberName] string name = null) => options.TryGetValue (name, out var value) ? value : null;

		string FileOf (string name) => File.Exists (Path.Combine (dir, name)) ? Path.Combine (dir, name) : null;

		Image Picture ([CallerMemberName] string name = null)
		{
			var path = FileOf (name + ".png");
			return path == null ? null : Image.FromStream (new MemoryStream (File.ReadAllBytes (path)));
		}

		public string TicketDescriptionOptions => Option ();
		public string TicketEmailOptions => Option ();
		public string TicketNameOptions => Option ();
		public string TicketPhoneOptions => Option ();
		public string TicketUrgencyOptions => Option ();
		public string TicketImpactOptions => Option ();
		public string TicketScreenshotOptions => Option ();
		public string TicketSubmitButtonColor => Option ();
		public string TicketSubmitButtonTextColor => Option ();
		public string TicketLogoPageAlignment => Option ();

		public Image LoginLogo => Picture ();
		public Image TicketFormLogo => Picture ();
		public Image PrimaryLogo => Picture ();
		public Icon PrimaryIcon => FileOf ("PrimaryIcon.ico") == null ? null : new Icon (FileOf ("PrimaryIcon.ico"));
	}

	public static class UIBrandManager
	{
		public static UIBrand Current => new UIBrand (Environment.GetBrandDir ());
	}
}
