using Foundation;

namespace Tray_Mac
{
    // Default bundle is for English: en.lproj/Localizable.strings
    // While inside the application you must used NSBundle.MainBundle
    // when calling this method. 

    public static class Localization {
        private static NSBundle LocStrFallbackBundle; // The Base.lproj fallback bundle.

        public static class Section {
            public const string Templates = "Templates";
        }

        /// <summary>
        /// Looks in the main bundle first, using "#NOTFOUND#" to mark a miss, and then in
        /// Base.lproj. If both miss, the key itself is returned.
        /// </summary>
        public static string LocStr (string key, string comment = "")
        {
            string str = NSBundle.MainBundle.LocalizedString (key, "#NOTFOUND#", null);
            if (str == null || str == "#NOTFOUND#") {
                // The Base.lproj bundle is found once and cached. If it is missing, the search
                // runs again on every miss.
                if (LocStrFallbackBundle == null) {
                    // Find the path of the Base.lproj bundle.
                    var path = NSBundle.MainBundle.PathForResource ("Base", "lproj");
                    if (!string.IsNullOrEmpty (path))
                        LocStrFallbackBundle = NSBundle.FromPath (path);
                }

                if (LocStrFallbackBundle != null)
                    str = LocStrFallbackBundle.LocalizedString (key, null, null);
            }

            if (str == null)
                str = key;
            return str;
        }
    }
}
