/*
 * Bindable description of one module found in the installation template: its folder name, its
 * DLL's file version and an Install flag.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Model
{
    class AvailableModule : NotifyPropertyChangedBase
    {
        private string name;
        public string Name {
            get { return name; }
            set {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Defaults to true, and InitSiteToAdd sets it back to true on every module of the
        /// available version.
        /// </summary>
        private bool install = true;
        public bool Install
        {
            get { return install; }
            set
            {
                install = value;
                OnPropertyChanged(nameof(Install));
            }
        }

        private string version;
        public string Version {
            get { return version; }
            set
            {
                version = value;
                OnPropertyChanged(nameof(Version));
            }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public AvailableModule(string name, string version) { 
            // Assigns the fields directly, so construction raises no PropertyChanged.
            this.name = name;
            this.version = version;
        }
    }
}
