/*
 * Holds assembly metadata as internal string constants placed in the System namespace. Because
 * they are const, the compiler copies each value into every reader, so a change needs those
 * readers rebuilt.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string InternalsVisibleTo = "UnitTests";
        internal const string InternalsVisibleTo_1 = "UnitTests.Mono";
        internal const string InternalsVisibleTo_2 = "UnitTests.Windows";
        internal const string InternalsVisibleTo_3 = "AlveNix";
        internal const string AssemblyProduct = "Tray_Mac";
        internal const string AssemblyCompany = "AlveNix";
        internal const string AssemblyCopyright = "AlveNix &#x00A9; 2008";
        /// <summary>
        /// The assembly version and file version hold the same four-part value.
        /// </summary>
        internal const string AssemblyVersion = "4.4.2248.2248";
        internal const string AssemblyFileVersion = "4.4.2248.2248";
        internal const string AssemblyTitle = "AlveNix Tray_Mac";
    }
}
