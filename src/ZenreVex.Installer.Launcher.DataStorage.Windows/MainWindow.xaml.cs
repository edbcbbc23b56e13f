/*
 * Code-behind for the main window that passes button and input events to a MainWindowDataContext.
 * The window creates one context and binds to it. OnInitialized loads configuration and sites, and
 * the start, stop and uninstall handlers take the target SiteModel from the clicked ImageButton's
 * Tag. Every handler catches any exception and writes it to the context's log text rather than
 * letting it propagate. The install form is read from the context's SiteToAdd, except the database
 * password, which is copied in from the PasswordBox whenever it changes.
 */
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers.Extensions;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Model;
using Microsoft.Web.Administration;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Controls;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A single instance for the window's lifetime; every handler acts on it, so the site list,
        /// log text and install form persist across actions.
        /// </summary>
        private readonly MainWindowDataContext context = new MainWindowDataContext();

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Bindings in the window's markup resolve against this context.
            DataContext = context;
        }

        /// <summary>
        /// Asynchronously loads data for the grid at application startup.
        /// </summary>
        private async void OnInitialized(object sender, EventArgs e)
        {
            try
            {
                // Load runs synchronously on the UI thread; a failure such as a missing
                // appsettings.json ends up in the log instead of closing the window.
                context.Load();
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Laden der Seite aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird beim Start eines DataStorage aufgerufen.
        /// </summary>
        private void OnStartSite(object sender, RoutedEventArgs e)
        {
            try
            {
                // Site aus Button extrahieren.
                if (sender is not ImageButton button || button.Tag is not SiteModel site)
                {
                    // Buttons without a SiteModel in their Tag are ignored without any log entry.
                    return;
                }

                // StartSite itself ignores any site that is not in the Stopped state.
                context.StartSite(site);
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Starten des DataStorage aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird beim Stop eines DataStorage aufgerufen.
        /// </summary>
        private void OnStopSite(object sender, RoutedEventArgs e)
        {
            try
            {
                // Site aus Button extrahieren.
                if (sender is not ImageButton button || button.Tag is not SiteModel site)
                {
                    return;
                }

                // StopSite only acts on a site that is in the Started state.
                context.StopSite(site);
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Stoppen des DataStorage aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird beim Deinstallieren eines DataStorage aufgerufen.
        /// </summary>
        private async void OnUninstall(object sender, RoutedEventArgs e)
        {
            try
            {
                // Site aus Button extrahieren.
                if (sender is not ImageButton button || button.Tag is not SiteModel site)
                {
                    return;
                }

                // Rückfrage anzeigen.
                if (MessageBox.Show(
                    "Sind Sie sich sicher, dass Sie den DataStorage '" + site.Name + "' deinstallieren möchten? Die lokalen Daten des DataStorage werden hierbei gelöscht und können NICHT wiederhergestellt werden.",
                    "Deinstallation " + site.Name,
                    MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    // Answering No leaves the site untouched; only Yes continues to the uninstall.
                    return;
                }

                // Awaited inside the try so that a failure while removing the IIS entry or
                // deleting the folder is logged here. UninstallSite clears the site's Uninstalling
                // flag either way.
                await context.UninstallSite(site);
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Deinstallieren des DataStorage aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird beim Drücken des Buttons "Neu" aufgerufen, um einen neuen DataStorage zu installieren.
        /// </summary>
        private async void OnInstallNewSite(object sender, RoutedEventArgs e)
        {
            try
            {
                // InstallSite returns without logging when the form has no name or when
                // configuration or the template version is missing.
                await context.InstallSite();
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Installieren eines neuen DataStorage aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird aufgerufen, sobald sich das Passwort der Datenbank-Benutzeranmeldung geändert hat.
        /// </summary>
        private void OnDatabaseUserPasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The password is pushed in from code because PasswordBox.Password is not a
                // dependency property and cannot be bound. Without a SiteToAdd there is nothing to
                // update.
                if (sender is not PasswordBox box || context?.SiteToAdd == null)
                {
                    return;
                }

                context.SiteToAdd.DatabaseUserPassword = box.Password;
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler bei der Änderung des Passwortes für die Datenbankanmeldung des zu installierenden DataStorage aufgetreten: {ex}");
            }
        }

        /// <summary>
        /// Wird bei Klick auf den Button "Aktualisieren" aufgerufen.
        /// </summary>
        private void OnRefresh(object sender, RoutedEventArgs e)
        {
            try
            {
                // Re-reads IIS and merges the result into the existing Sites collection; this does
                // nothing if no template version was found at load.
                context.ReloadSites();
            }
            catch (Exception ex)
            {
                context.Log($"Es ist ein unerwarteteter Fehler beim Aktualisieren der Seite aufgetreten: {ex}");
            }
        }
    }
}
