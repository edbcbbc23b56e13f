/*
 * Holds the file names of the data storage executable and its JSON configuration.
 */
namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Constants
{
    internal static class FileNames
    {
        public const string DataStorageExeFileName = "ZenreVex.Core.DataStorage.exe";
        public const string ConfigurationFileName = "appsettings.json";
    }
}
