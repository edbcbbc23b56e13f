/*
 * Builds a display model for an IIS site from the data storage version found under its physical
 * paths. The model is marked updatable when the core or any module is older than the available
 * version, and refreshed fields can be copied into an existing model.
 */
using Microsoft.Web.Administration;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Model;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers.Extensions
{
    internal static class SiteExtensions
    {
        public static SiteModel ToModel(this Site site, DataStorageVersion availableVersion)
        {
            // Every virtual directory of every application contributes a path; the sequence is
            // lazy and is enumerated again for Path.
            var paths = site.Applications.SelectMany(a => a.VirtualDirectories).Select(d => d.PhysicalPath);

            DataStorageVersion version = null;
            foreach (var path in paths)
            {
                version = DataStorageVersionChecker.Check(path);
                if (version != null)
                    break;
            }
            // A site with no versioned path gives null, which also guarantees paths is non-empty
            // when Aggregate runs below.
            if(version == null)
                return null;


            var canUpdate = false;
            if (!string.IsNullOrWhiteSpace(version.Core) && VersionComperator.Compare(version.Core, availableVersion.Core) < 0)
                canUpdate = true;

            foreach (var module in version.Modules)
            {
                // Modules missing from the available version are ignored, and a single older
                // module is enough to set CanUpdate.
                var availableModule = availableVersion.Modules.FirstOrDefault(m => m.Name == module.Name);
                if (availableModule is not null && VersionComperator.Compare(module.Version, availableModule.Version) < 0)
                    canUpdate = true;
            }

            return new SiteModel(site) { State = site.State, Name = site.Name, Endpoint = string.Join(", ", site.Bindings.Select(b => $"{b.Protocol}://{(string.IsNullOrWhiteSpace(b.Host) ? "localhost" : b.Host)}:{b.EndPoint?.Port}")), Path = paths.Aggregate((result, next) => $"{result}, {next}"), Version = version, CanUpdate = canUpdate };
        }

        /// <summary>
        /// Updates the old instance in place and returns it, while Name, Path and CanUpdate keep
        /// their previous values.
        /// </summary>
        public static SiteModel GetChangesFrom(this SiteModel oldData, SiteModel newData)
        {
            oldData.State = newData.State;
            oldData.Endpoint = newData.Endpoint;
            oldData.Version = newData.Version;
            return oldData;

        }
    }
}
