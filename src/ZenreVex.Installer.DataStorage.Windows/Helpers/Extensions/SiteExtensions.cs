/*
 * Builds a SiteModel from an IIS site by scanning the physical paths of its applications' virtual
 * directories for the data-storage executable. The first folder that holds it supplies the core
 * version. That folder's appsettings.json then locates the modules folder, whose DLLs give the
 * module versions. If no folder qualifies, CoreVersion stays null, and the data context's Load
 * treats that as "not a data-storage site".
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using ZenreVex.Installer.DataStorage.Windows.Constants;
using ZenreVex.Installer.DataStorage.Windows.Model;

using Microsoft.Extensions.Configuration;
using Microsoft.Web.Administration;

namespace ZenreVex.Installer.DataStorage.Windows.Helpers.Extensions
{
    internal static class SiteExtensions
    {
        public static SiteModel ToModel(this Site site)
        {
            string fullCorePath;
            // This query is lazy and is enumerated twice: once by the loop, and again by the Path
            // join below.
            IEnumerable<string> applicationPaths = site.Applications.SelectMany(a => a.VirtualDirectories).Select(d => d.PhysicalPath);

            string coreVersion = null;

            ObservableCollection<KeyValuePair<string, string>> moduleVersions = new();
            foreach (string applicationPath in applicationPaths)
            {
                if (string.IsNullOrWhiteSpace(applicationPath))
                {
                    continue;
                }

                // Expands variables such as %SystemDrive% so that the file checks work on the real
                // folder.
                fullCorePath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(applicationPath));
                if (fullCorePath is null || !Directory.Exists(fullCorePath) || !File.Exists(Path.Combine(fullCorePath, FileNames.DataStorageExeFileName)))
                {
                    continue;
                }

                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(fullCorePath, FileNames.DataStorageExeFileName));
                coreVersion = versionInfo.FileVersion;

                // AddJsonFile without the optional flag makes Build throw if appsettings.json is
                // missing beside the executable.
                IConfigurationRoot config = new ConfigurationBuilder().SetBasePath(fullCorePath).AddJsonFile("appsettings.json").Build();

                // The modules folder comes from "Modules:Path" in appsettings.json, relative to
                // the service folder. Without the entry or the folder no modules are listed.
                DirectoryInfo modulesDirectoryInfo = config["Modules:Path"] is string modulesPath ? new(Path.Combine(fullCorePath, modulesPath)) : null;
                foreach (DirectoryInfo moduleDirectoryInfo in modulesDirectoryInfo?.Exists == true ? modulesDirectoryInfo.GetDirectories() : Array.Empty<DirectoryInfo>())
                {
                    // Only the first matching DLL in each module folder is read, and the folder
                    // name is used as the module name.
                    foreach (FileInfo moduleLibraryFileInfo in moduleDirectoryInfo.GetFiles("ZenreVex.Modules.*.DataStorage.dll"))
                    {
                        FileVersionInfo moduleVersionInfo = FileVersionInfo.GetVersionInfo(moduleLibraryFileInfo.FullName);
                        moduleVersions.Add(new(moduleDirectoryInfo.Name, moduleVersionInfo.FileVersion));
                        break;
                    }
                }

                // Stops after the first qualifying folder, so any later applications of the site
                // are ignored.
                break;
            }

            return new(site)
            {
                State = site.State,

                Name = site.Name,

                Endpoint = string.Join(", ", site.Bindings.Select(b => $"{b.Protocol}://{(string.IsNullOrWhiteSpace(b.Host) ? "localhost" : b.Host)}:{b.EndPoint?.Port}")),
                Path = string.Join(", ", applicationPaths),

                CoreVersion = coreVersion,
                ModuleVersions = moduleVersions,
            };
        }
    }
}
