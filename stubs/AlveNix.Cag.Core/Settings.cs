// Stand-in for AlveNix.Cag.Core's settings: CommonAppDataFolder, persisted to a file by Save ().
using System.IO;

namespace AlveNix.Cag.Core
{
	public class Settings
	{
		static readonly string file = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData), "AlveNix", "settings");

		public static Settings Default { get; } = new Settings {
			CommonAppDataFolder = File.Exists (file) ? File.ReadAllText (file) : Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.CommonApplicationData), "AlveNix")
		};

		public string CommonAppDataFolder { get; set; }

		public void Save ()
		{
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllText (file, CommonAppDataFolder);
		}
	}
}
