/*
 * Holds all window state and drives installation against the local IIS configuration. Load reads
 * the launcher's appsettings.json, prepares a default install form and checks the template folder.
 * Sites are listed only when a template version is found, because ReloadSites and InstallSite both
 * need AvailableVersion. ReloadSites merges IIS sites into Sites by name and runs again after site
 * actions. InstallSite copies the template into a folder under InstallDirectory and registers it
 * as a new IIS site; UninstallSite removes the IIS entry and deletes the folder. Every property
 * raises PropertyChanged, and Log prepends timestamped lines to Output.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers.Extensions;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Model;
using Microsoft.Extensions.Configuration;
using Microsoft.Web.Administration;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows
{
    /// <summary>
    /// Datenkontext für MainWindow
    /// </summary>
    class MainWindowDataContext : NotifyPropertyChangedBase
    {
        /// <summary>
        /// One ServerManager for the context's lifetime. Site additions and removals are staged on
        /// it and written only when CommitChanges is called.
        /// </summary>
        private readonly ServerManager iisManager = new ServerManager();
        private ObservableCollection<SiteModel> sites = new ObservableCollection<SiteModel>();
        private SiteModel? selectedSite = null;
        private SiteToAdd? siteToAdd = null;
        /// <summary>
        /// Set by Load from the template check. While it is null, ReloadSites and InstallSite do
        /// nothing. Otherwise it is handed to each site's ToModel.
        /// </summary>
        private DataStorageVersion? availableVersion = null;

        public ObservableCollection<SiteModel> Sites
        {
            get { return sites; }
            set
            {
                sites = value;
                OnPropertyChanged(nameof(Sites));
            }
        }

        public SiteModel? SelectedSite
        {
            get { return selectedSite; }
            set 
            { 
                selectedSite = value;
                OnPropertyChanged(nameof(SelectedSite));
            }
        }

        public SiteToAdd? SiteToAdd
        {
            get { return siteToAdd; }
            set
            {
                siteToAdd = value;
                OnPropertyChanged(nameof(SiteToAdd));
            }
        }

        public DataStorageVersion? AvailableVersion
        {
            get { return availableVersion; }
            set
            {
                availableVersion = value;
                OnPropertyChanged(nameof(AvailableVersion));
            }
        }

        private IConfiguration? configuration = null;
        public IConfiguration? Configuration
        {
            get { return configuration; }
            set 
            { 
                configuration = value;
                OnPropertyChanged(nameof(Configuration));
            }
        }

        /// <summary>
        /// True while InstallSite runs; its finally block resets it even when copying or
        /// registration fails.
        /// </summary>
        private bool installing = false;
        public bool Installing
        {
            get { return installing; }
            set 
            {
                installing = value;
                OnPropertyChanged(nameof(Installing));
            }
        }

        private string output = string.Empty;
        public string Output {
            get { return output; }
            set
            {
                output = value;
                OnPropertyChanged(nameof(Output));
            }
        }

        /// <summary>
        /// Load switches this to index 1 when no sites are found, and a completed install sets it
        /// back to 0.
        /// </summary>
        private int selectedTabIndex = 0;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set 
            { 
                selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        private string? launcherVersion = null;
        public string? LauncherVersion
        {
            get { return launcherVersion; }
            set
            {
                launcherVersion = value;
                OnPropertyChanged(nameof(LauncherVersion));
            }
        }

        /// <summary>
        /// Lädt die Fenster-Daten.
        /// </summary>
        public void Load()
        {
            // Null when the assembly carries no version.
            LauncherVersion = typeof(MainWindow).Assembly.GetName().Version?.ToString();

            // Build throws when the file is missing because it is not added as optional;
            // OnInitialized logs that exception.
            Configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
            // The same key is used by InstallSite as the copy source, so the template that was
            // checked is also the one that gets copied.
            string? templatePath = Configuration["DataStoragePath"];

            // Initialisiere neuen zu installierenden DataStorage.
            SiteToAdd ??= InitSiteToAdd();

            // Prüfe installierbare VErsion.
            AvailableVersion = DataStorageVersionChecker.Check(templatePath!);

            // Without a template, no sites are listed and the install form keeps its defaults.
            if (AvailableVersion == null)
            {
                Log("Es konnte keine Installationsvorlage unter " + templatePath + " gefunden werden.");
                return;
            }


            ReloadSites();

            if(Sites.Count == 0)
            {
                SelectedTabIndex = 1;
            }
        }

        /// <summary>
        /// Lädt alle Site-Daten neu.
        /// </summary>
        public void ReloadSites()
        {
            // The guard also ensures ToModel never receives a null template version.
            if(AvailableVersion == null)
            {
                return;
            }

            // Sites extrahieren.
            foreach (var site in iisManager.Sites)
            {
                // Sites for which ToModel returns null are left out of the list.
                var siteModel = site.ToModel(AvailableVersion);
                if (siteModel == null) {
                    continue;
                }

                // Neue Site zur Collection hinzufügen.
                if (Sites.Any(s => s.Name == siteModel.Name))
                {
                    // Existing entries are updated in place rather than replaced, so SelectedSite
                    // and the button tags keep pointing at the same SiteModel instance.
                    Sites.First(s => s.Name == siteModel.Name).GetChangesFrom(siteModel);
                }
                else
                {
                    Sites.Add(siteModel);
                }
            }

            // Alle Sites die nicht mehr erkannt wurdenerkennen und entfernen.
            foreach (var site in Sites.ToList())
            {
                // The loop runs over a copy because removing from Sites while enumerating it would
                // throw. An entry stays as long as any IIS site still has that name, even if
                // ToModel now skips that site.
                if (!iisManager.Sites.Any(s => s.Name == site.Name))
                {
                    Sites.Remove(site);
                }
            }
        }

        /// <summary>
        /// Site starten
        /// </summary>
        /// <param name="site">Zu startende Site</param>
        public void StartSite(SiteModel site)
        {
            // Only a Stopped site can be started; any other state returns silently.
            if(site.State != ObjectState.Stopped)
            {
                return;
            }

            Log("Starte " + site.Name + ".");
            site.Site.Start();
            // Shows the transition immediately, before ReloadSites runs.
            site.State = ObjectState.Starting;
            ReloadSites();
        }

        /// <summary>
        /// Site stoppen
        /// </summary>
        /// <param name="site">Zu stoppende Site</param>
        public void StopSite(SiteModel site)
        {
            if (site.State != ObjectState.Started)
            {
                return;
            }

            Log("Stoppe " + site.Name + ".");
            site.Site.Stop();
            site.State = ObjectState.Stopping;
            ReloadSites();
        }

        /// <summary>
        /// Site deinstallieren.
        /// </summary>
        /// <param name="site">Installierter DataStorage</param>
        public async Task UninstallSite(SiteModel site)
        {
            try {
                // Set first so bound controls can reflect the uninstall in progress; the finally
                // block clears it whatever fails.
                site.Uninstalling = true;

                Log("Entferne " + site?.Name + " aus IIS-Konfiguration.");
                var iisSite = iisManager.Sites.FirstOrDefault(s => s.Name == site?.Name);

                if (iisSite != null)
                {
                    iisManager.Sites.Remove(iisSite);
                    // The IIS removal is committed before the folder is deleted, so a failure
                    // during deletion leaves the site unregistered but its files still in place.
                    iisManager.CommitChanges();
                }

                // Ordner löschen.
                if (site?.Path is not null)
                {
                    Log("Entferne Installationsordner unter " + site.Path + ".");
                    await Task.Run(() =>
                    {
                        // The recursive delete runs on a worker thread to keep the window
                        // responsive. It throws if a file is in use, and MainWindow logs that
                        // exception.
                        Directory.Delete(site.Path, true);
                    });
                }

                Log("Deinstallation von " + site?.Name + " ist abgeschlossen.");
            }
            finally {
                site.Uninstalling = false;

                // Once IIS no longer lists the site, this reload removes its entry from Sites.
                ReloadSites();
            }
        }

        /// <summary>
        /// Neue Site installieren.
        /// </summary>
        public async Task InstallSite()
        {
            // These checks sit before the try, so an early return here neither sets Installing nor
            // reloads the site list.
            if (SiteToAdd?.Name == null || Configuration == null || AvailableVersion == null)
            {
                return;
            }

            Installing = true;

            try
            {

                // Installationspfad und reserviere Ordnernamen.
                string destinationPath = Path.Combine(
                    Configuration["InstallDirectory"] !,
                    Regex.Replace(SiteToAdd.Name.ToLower(), @"[^a-z0-9_]", "_")
                );

                // The folder name is the lowercased site name with every character outside a-z,
                // 0-9 and underscore replaced. For example, "Main Store 2" becomes main_store_2
                // under InstallDirectory.
                Log($"Installiere neuen DataStorage {SiteToAdd.Name} unter {destinationPath}.");

                // Prüfe ob Installationspfad bereits existiert.
                if (Directory.Exists(destinationPath))
                {
                    Log("Der Ordner " + destinationPath + " besteht bereits. Bitte den Ordner löschen oder einen anderen Namen vergeben.");
                    // Existing folders are never overwritten. This return still runs the finally
                    // block, which resets Installing and reloads the list.
                    return;
                }

                // Site kopieren.
                Log("Kopiere Installation nach " + destinationPath + ".");

                // Copies the whole template tree, including subfolders, into the new folder.
                await DirectoryHelper.DirectoryCopyAsync(
                    Configuration["DataStoragePath"],
                    destinationPath,
                    true
                );

                // Site im IIS registrieren.
                Log("Registriere Site " + SiteToAdd.Name + " im IIS.");
                // The binding "*:port:" listens on all addresses with no host name. For example,
                // port 5000 with Https false gives an http binding of "*:5000:".
                iisManager.Sites.Add(SiteToAdd.Name, SiteToAdd.Https ? "https" : "http", $"*:{SiteToAdd.Port}:", destinationPath);
                // The authentication sections are opened with the site name as location path, so
                // the enabled flags apply only to the new site.
                Microsoft.Web.Administration.Configuration config = iisManager.GetApplicationHostConfiguration();

                // Windows-Authentifizierungen.
                ConfigurationElement basicAuthSection = config.GetSection("system.webServer/security/authentication/basicAuthentication", SiteToAdd.Name);
                basicAuthSection["enabled"] = true;

                ConfigurationElement windowsAuthSection = config.GetSection("system.webServer/security/authentication/windowsAuthentication", SiteToAdd.Name);
                windowsAuthSection["enabled"] = true;

                // Note: Allow-Anonymous-Authenticaiton und Forms-Authentication nicht verändern. Diese sind systemweit und nicht site-specific.

                // Variablen speichern.
                iisManager.CommitChanges();

                // Clean up.
                Log("Installation von " + SiteToAdd.Name + " ist abgeschlossen.");
                // Resets the form to its defaults, which also sets Install back to true on every
                // available module, and returns to tab 0.
                SiteToAdd = InitSiteToAdd();
                SelectedTabIndex = 0;

                // Warte einen Moment, damit die Datei vom Launcher geschlossen wird.
                await Task.Delay(100);
            }
            finally
            {
                // Runs on success, on the early return and on failure alike, so the install state
                // is cleared and the list refreshed.
                Installing = false;

                ReloadSites();
            }
        }

        /// <summary>
        /// Initialisiert einen zu installierenden DataStorage mit Standardwerten.
        /// </summary>
        private SiteToAdd? InitSiteToAdd()
        {
            // The modules are the shared objects on AvailableVersion, so marking each one for
            // installation also discards earlier choices.
            if(AvailableVersion != null)
            {
                foreach(var module in AvailableVersion.Modules.Where(m => m != null))
                {
                    module.Install = true;
                }
            }

            // Only name, port and protocol get defaults here; the database fields start as null.
            var site = new SiteToAdd()
            {
                Name = "G-ZALBELIA DataStorage",
                Port = 5000,
                Https = false
            };

            return site;
        }

        /// <summary>
        /// Loggt eine Nachricht.
        /// </summary>
        /// <param name="message"></param>
        public void Log(string message) {
            // Each entry begins with the local time to the millisecond. Prepending keeps the
            // newest entry at the top of Output.
            Output = $"{DateTime.Now:yyyy/MM/dd-HH:mm:ss:fff}: {message}\n{Output}";
        }
    }
}
