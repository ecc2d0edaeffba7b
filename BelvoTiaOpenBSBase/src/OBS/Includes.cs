/*
 * Constant names for the ini file, the format and RS assemblies, and the folder and data XML
 * files.
 */
namespace BelvoTia.OpenBSBase.OBS
{
    public class Includes
    {
        public const string IniFileName = "BelvoTia.ini";
        public const string FormatAssembly = "OpenBSFormats.dll";
        public const string RSAssembly = "BelvoTia.dll";
        public const string FolderFileName = "Folder.Xml";
        public const string DataFileName = "Data.Xml";
    }
}
