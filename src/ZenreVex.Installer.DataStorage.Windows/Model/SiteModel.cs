/*
 * Bindable view of one IIS site. Every setter raises a change notification so the window
 * refreshes, while Site keeps the live IIS object used to start, stop and remove the site. ToModel
 * fills the values once; afterwards only State is changed, by the data context's actions.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

using ZenreVex.Installer.DataStorage.Windows.Helpers;

using Microsoft.Web.Administration;


namespace ZenreVex.Installer.DataStorage.Windows.Model
{
    internal class SiteModel : NotifyPropertyChangedBase
    {
        public SiteModel(Site site) => Site = site;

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
        /// Holds the state from the last load or the transitional value set by an action; it is not
        /// re-read from IIS.
        /// </summary>
        private ObjectState state;
        public ObjectState State
        {
            get => state;
            set
            {
                state = value;
                OnPropertyChanged();
            }
        }

        private string endpoint;
        public string Endpoint
        {
            get => endpoint;
            set
            {
                endpoint = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// All virtual-directory physical paths of the site, joined with commas and left
        /// unexpanded.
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

        private string coreVersion;
        public string CoreVersion
        {
            get => coreVersion;
            set
            {
                coreVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pairs of module folder name and module DLL file version.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> moduleVersions = new();
        public ObservableCollection<KeyValuePair<string, string>> ModuleVersions
        {
            get => moduleVersions;
            set
            {
                moduleVersions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by the constructor and used directly for IIS start, stop and removal.
        /// </summary>
        public Site Site { get; init; }
    }
}
