/*
 * Holds the executable name whose presence marks a folder as a data-storage service.
 */
namespace ZenreVex.Installer.DataStorage.Windows.Constants
{
    internal static class FileNames
    {
        public const string DataStorageExeFileName = "ZenreVex.Core.DataStorage.exe";
    }
}
