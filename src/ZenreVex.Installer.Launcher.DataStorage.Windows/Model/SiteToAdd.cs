/*
 * Bindable form data for a site about to be installed. InitSiteToAdd creates it with defaults, and
 * a fresh instance replaces it after a successful install. InstallSite uses Name as the IIS site
 * name and, once sanitized, as the folder name, and uses Port and Https for the site's single
 * binding.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Model
{
    class SiteToAdd : NotifyPropertyChangedBase
    {
        private string? name;
        /// <summary>
        /// Used in the binding string; left unchanged, it gives "*:5000:".
        /// </summary>
        private int port = 5000;
        /// <summary>
        /// False selects the http protocol for the binding, true selects https.
        /// </summary>
        private bool https = false;
        private string? databaseHost;
        private string? databaseName;
        private string? databaseUser;

        /// <summary>
        /// InstallSite returns without doing anything while this is null.
        /// </summary>
        public string? Name {
            get { return name; }
            set { 
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public int Port
        {
            get { return port; }
            set { 
                port = value;
                OnPropertyChanged(nameof(Port));
            }
        }

        public bool Https
        {
            get { return https; }
            set
            {
                https = value;
                OnPropertyChanged(nameof(Https));
            }
        }

        public string? DatabaseHost
        {
            get { return databaseHost; }
            set
            {
                databaseHost = value;
                OnPropertyChanged(nameof(DatabaseHost));
            }
        }

        public string? DatabaseName
        {
            get { return databaseName; }
            set
            {
                databaseName = value;
                OnPropertyChanged(nameof(DatabaseName));
            }
        }

        public string? DatabaseUser
        {
            get { return databaseUser; }
            set
            {
                databaseUser = value;
                OnPropertyChanged(nameof(DatabaseUser));
            }
        }

        /// <summary>
        /// Filled from the PasswordBox by MainWindow's change handler, because the password cannot
        /// be bound.
        /// </summary>
        private string? databaseUserPassword;
        public string? DatabaseUserPassword
        {
            get { return databaseUserPassword; }
            set
            {
                databaseUserPassword = value;
                OnPropertyChanged(nameof(DatabaseUserPassword));
            }
        }
    }
}
