/*
 * Bindable view of one IIS site in the site list, wrapping the Site object it came from. Every
 * property except Site raises PropertyChanged, so a reload that updates an existing instance
 * refreshes its bound controls in place. MainWindowDataContext starts and stops the wrapped Site
 * directly, deletes the folder named by Path on uninstall, and matches instances to IIS sites by
 * Name.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Web.Administration;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Model
{
    /// <summary>
    /// Site.
    /// </summary>
    class SiteModel : NotifyPropertyChangedBase
    {
        private string? name;
        /// <summary>
        /// StartSite and StopSite set this to Starting or Stopping themselves right after issuing
        /// the request.
        /// </summary>
        private ObjectState state;
        private string? endpoint;
        /// <summary>
        /// UninstallSite deletes this folder recursively when the value is not null.
        /// </summary>
        private string? path;
        private DataStorageVersion? version;
        private bool canUpdate = false;
        /// <summary>
        /// True only while UninstallSite runs; its finally block resets it.
        /// </summary>
        private bool uninstalling = false;

        /// <summary>
        /// Fixed at construction; StartSite and StopSite call Start and Stop on this object.
        /// </summary>
        public Site Site { get; init; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="site">IIS-Site</param>
        public SiteModel(Site site)
        {
            // Only Site is set here; every other property keeps its field default until the caller
            // assigns it.
            Site = site;
        }

        public string? Name {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public ObjectState State {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged(nameof(State));
            }
        }
        public string? Endpoint {
            get { return endpoint; }
            set
            {
                endpoint = value;
                OnPropertyChanged(nameof(Endpoint));
            }
        }
        public string? Path {
            get
            {
                return path;
            }
            set
            {
                path = value;
                OnPropertyChanged(nameof(Path));
            }
        }

        public DataStorageVersion? Version {
            get { return version; }
            set
            {
                version = value;
                OnPropertyChanged(nameof(Version));
            }
        }
        public bool CanUpdate
        {
            get { return canUpdate; }
            set
            {
                canUpdate = value;
                OnPropertyChanged(nameof(CanUpdate));
            }
        }
        public bool Uninstalling
        {
            get { return uninstalling; }
            set
            {
                uninstalling = value;
                OnPropertyChanged(nameof(Uninstalling));
            }
        }
    }
}
