/*
 * Shared base for the bindable classes, raising PropertyChanged for a given property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers
{
    /// <summary>
    /// Fenster-Daten-Klasse.
    /// </summary>
    class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        // Änderung der Eigenschaft kommunizieren.
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// When no name is passed, CallerMemberName fills in the calling member's name; the setters
        /// in these files pass nameof explicitly instead.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string memberName = "") { 
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(memberName));
        }
    }
}
