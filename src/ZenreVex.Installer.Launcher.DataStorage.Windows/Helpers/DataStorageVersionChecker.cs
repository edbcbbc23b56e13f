/*
 * Inspects an installation template folder and reports the version of its DataStorage executable
 * together with the modules shipped beside it. Check expands environment variables in the path,
 * makes it absolute and reads the executable's FileVersion. It then reads the template's own
 * configuration file to find the modules folder and scans each subfolder for a module DLL. It
 * returns null when the path is blank, the folder or executable is missing, or the executable has
 * no version. MainWindowDataContext stores the result as AvailableVersion.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Constants;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Model;
using Microsoft.Extensions.Configuration;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers
{
    /// <summary>
    /// Versionsprüfer für DataStorage.
    /// </summary>
    internal static class DataStorageVersionChecker
    {
        /// <summary>
        /// Prüft die Version.
        /// </summary>
        /// <param name="path">Installationsvorlage.</param>
        /// <returns>Model.</returns>
        public static DataStorageVersion? Check(string path)
        {
            // A missing folder or executable produces null here; callers treat null as no usable
            // template.
            if(
                string.IsNullOrWhiteSpace(path) ||
                Path.GetFullPath(Environment.ExpandEnvironmentVariables(path)) is not string fullPath || 
                !Directory.Exists(fullPath) ||
                !File.Exists(Path.Combine(fullPath, FileNames.DataStorageExeFileName))
            ) { 
                return null; 
            }

            // DataStorage Version auslesen.
            string? version = FileVersionInfo.GetVersionInfo(Path.Combine(fullPath, FileNames.DataStorageExeFileName)).FileVersion;

            // An executable without a file version resource is treated the same as a missing
            // template.
            if(string.IsNullOrWhiteSpace(version))
            {
                return null;
            }

            // appsettings.json auslesen.
            IConfigurationRoot appSettings = new ConfigurationBuilder()
                .SetBasePath(fullPath)
                .AddJsonFile(FileNames.ConfigurationFileName)
                .Build();

            // "Modules:Path" comes from the template's own appsettings.json. A relative value is
            // combined with the template folder, while an absolute value replaces it. Without the
            // entry or the folder no modules are listed.
            DirectoryInfo? modulesDirectory = appSettings["Modules:Path"] is string modulesPath ? new DirectoryInfo(Path.Combine(fullPath, modulesPath)) : null;
            var modules = new ObservableCollection<AvailableModule>();
            // Each direct subfolder is a module candidate; when the modules folder is absent or
            // unconfigured, the loop runs over an empty array.
            foreach(DirectoryInfo moduleDirectory in modulesDirectory?.Exists == true ? modulesDirectory.GetDirectories() : Array.Empty<DirectoryInfo>())
            {
                FileInfo[] files = moduleDirectory.GetFiles("ZenreVex.Modules.*.DataStorage.dll");

                // Only the first matching DLL in a folder is looked at, because both paths through
                // the loop body end in break. A folder whose first match has no version is skipped
                // entirely.
                foreach( FileInfo file in files)
                {
                    var fileVersion = FileVersionInfo.GetVersionInfo(file.FullName);
                    if (fileVersion.FileVersion == null)
                    {
                        break;
                    }

                    modules.Add(new AvailableModule(moduleDirectory.Name, fileVersion.FileVersion));
                    break;
                }
            }

            // Datastorage-Model zurückgeben.
            return new DataStorageVersion(version) { Modules = modules };
        }
    }
}
