/*
 * Form values for a new IIS site. InstallSite reads Name, Port and Path, then replaces the whole
 * object with defaults.
 */
using ZenreVex.Installer.DataStorage.Windows.Helpers;

namespace ZenreVex.Installer.DataStorage.Windows.Model
{
    internal class SiteToAdd : NotifyPropertyChangedBase
    {
        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Nullable, so the bound field can be left empty.
        /// </summary>
        private int? port;
        public int? Port
        {
            get => port;
            set
            {
                port = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Root physical folder of the new site, passed unchanged to IIS.
        /// </summary>
        private string path;
        public string Path
        {
            get => path;
            set
            {
                path = value;
                OnPropertyChanged();
            }
        }
    }
}
