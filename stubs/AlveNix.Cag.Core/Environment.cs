// Stand-in for AlveNix.Cag.Core.Agent.Environment: the agent's folders.
using System;
using System.IO;

namespace AlveNix.Cag.Core.Agent
{
	public static class Environment
	{
		public static string GetBrandDir () => Path.Combine (Settings.Default.CommonAppDataFolder, "Branding");

		public static string GetTempDirFileName (bool createDirectory)
		{
			var dir = Path.Combine (Path.GetTempPath (), "AlveNix");
			if (createDirectory)
				Directory.CreateDirectory (dir);
			return Path.Combine (dir, Guid.NewGuid ().ToString ("N"));
		}
	}
}
