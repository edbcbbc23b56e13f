/*
 * View model holding one IIS ServerManager, the list of detected data-storage sites, and the form
 * for a new site. Load rebuilds the list from IIS and keeps only the sites for which ToModel found
 * a core version. Start, stop and restart check the model's state from the last load and then set
 * a transitional state locally until the next reload. Uninstall and install change the IIS
 * configuration and commit it at once.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

using ZenreVex.Installer.DataStorage.Windows.Helpers;
using ZenreVex.Installer.DataStorage.Windows.Helpers.Extensions;
using ZenreVex.Installer.DataStorage.Windows.Model;

using Microsoft.Web.Administration;

namespace ZenreVex.Installer.DataStorage.Windows
{
    internal class MainWindowDataContext : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by every operation; site additions and removals persist only through
        /// CommitChanges on this same instance.
        /// </summary>
        private readonly ServerManager iisManager = new();
        private ObservableCollection<SiteModel> sites = new();
        private SiteToAdd siteToAdd = new()
        {
            Name = "G-MAV DataStorage",
            Port = 5000,
        };

        public ObservableCollection<SiteModel> Sites
        {
            get => sites;
            set
            {
                sites = value;
                OnPropertyChanged();
            }
        }

        public SiteToAdd SiteToAdd
        {
            get => siteToAdd;
            set
            {
                siteToAdd = value;
                OnPropertyChanged();
            }
        }

        public void Load()
        {
            // Clears the existing collection and refills it, which raises collection-change events
            // rather than a Sites property change.
            Sites.Clear();
            foreach (Site site in iisManager.Sites)
            {
                SiteModel siteModel = site.ToModel();

                if (string.IsNullOrWhiteSpace(siteModel.CoreVersion))
                {
                    continue;
                }

                Sites.Add(siteModel);
            }
        }

        public void StartSite(SiteModel site)
        {
            // Only a stopped site can be started, and the check uses the state cached at the last
            // Load.
            if (site.State != ObjectState.Stopped)
            {
                return;
            }

            site.Site.Start();
            site.State = ObjectState.Starting;
        }

        public void StopSite(SiteModel site)
        {
            if (site.State != ObjectState.Started)
            {
                return;
            }

            site.Site.Stop();
            site.State = ObjectState.Stopping;
        }

        public void RestartSite(SiteModel site)
        {
            if (site.State != ObjectState.Started)
            {
                return;
            }

            // Stops and immediately restarts the site, so the model ends in Starting.
            site.Site.Stop();
            site.State = ObjectState.Stopping;

            site.Site.Start();
            site.State = ObjectState.Starting;
        }

        public void DeinstallSite(SiteModel site)
        {
            // Any state other than Stopped triggers a stop before the site is removed from the
            // configuration.
            if (site.State != ObjectState.Stopped)
            {
                site.Site.Stop();
            }

            iisManager.Sites.Remove(site.Site);
            iisManager.CommitChanges();
        }

        public void InstallSite()
        {
            // The binding "*:5000:" listens on all addresses on port 5000 with no host header, and
            // Path becomes the root physical folder.
            iisManager.Sites.Add(siteToAdd.Name, "http", $"*:{siteToAdd.Port}:", siteToAdd.Path);
            Configuration appConfig = iisManager.GetApplicationHostConfiguration();

            // Passing the site name as the location path applies the setting to this new site
            // only.
            ConfigurationSection basicAuthSection = appConfig.GetSection("system.webServer/security/authentication/basicAuthentication", siteToAdd.Name);
            basicAuthSection["enabled"] = true;

            ConfigurationSection windowsAuthSection = appConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", siteToAdd.Name);
            windowsAuthSection["enabled"] = true;

            iisManager.CommitChanges();

            // Replacing the whole object, rather than its fields, resets the bound form through
            // the SiteToAdd property notification.
            SiteToAdd = new()
            {
                Name = "G-MAV DataStorage",
                Port = 5000,
            };
        }
    }
}
