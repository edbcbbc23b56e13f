/*
 * Bindable result of the template check, holding the core executable's file version and the
 * modules found beside it. DataStorageVersionChecker creates it, and MainWindowDataContext exposes
 * it as AvailableVersion and passes it to each site's ToModel.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;
using System.Collections.ObjectModel;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Model
{
    class DataStorageVersion : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Starts as an empty collection; the checker replaces it through the Modules setter with
        /// the scanned list.
        /// </summary>
        private ObservableCollection<AvailableModule> modules = new ObservableCollection<AvailableModule>();
        private string core;
        public string Core { 
            get { return core; }
            set
            {
                core = value;
                OnPropertyChanged(nameof(Core));
            }
        }
        public ObservableCollection<AvailableModule> Modules
        {
            get { return modules; }
            set
            {
                modules = value;
                OnPropertyChanged(nameof(Modules));
            }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="core">Kernsystem</param>
        public DataStorageVersion(string core)
        {
            // Assigns the field directly, so no PropertyChanged is raised during construction.
            this.core = core;
        }
    }
}
