/*
 * Code-behind for the main window. It binds the window to a MainWindowDataContext, reloads the
 * site list on start and then every 500 ms, and forwards each button click to the matching context
 * action. Per-site buttons carry their SiteModel in Tag.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ZenreVex.Installer.DataStorage.Windows.Helpers.Extensions;
using ZenreVex.Installer.DataStorage.Windows.Model;

namespace ZenreVex.Installer.DataStorage.Windows
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The single view model, shared by the polling loop and by every click handler.
        /// </summary>
        private readonly MainWindowDataContext context = new();

        public MainWindow()
        {
            InitializeComponent();

            DataContext = context;
        }

        /// <summary>
        /// Continuations resume on the UI thread, so Load never runs concurrently with the click
        /// handlers. The loop has no exit, and each pass rebuilds every SiteModel, so a locally set
        /// state lasts at most about half a second.
        /// </summary>
        private async void OnInitialized(object sender, System.EventArgs e)
        {
            context.Load();

            while (true)
            {
                await Task.Delay(500);
                context.Load();
            }
        }

        private void OnStartSite(object sender, RoutedEventArgs e)
        {
            // Clicks from controls that are not buttons, or that carry no SiteModel, are ignored.
            if (sender is not Button button || button.Tag is not SiteModel site)
            {
                return;
            }

            context.StartSite(site);
        }

        private void OnStopSite(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button || button.Tag is not SiteModel site)
            {
                return;
            }

            context.StopSite(site);
        }

        private void OnRestartSite(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button || button.Tag is not SiteModel site)
            {
                return;
            }


            context.RestartSite(site);
        }

        private void OnDeinstall(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button || button.Tag is not SiteModel site)
            {
                return;
            }

            context.DeinstallSite(site);
        }

        private void OnInstallNewSite(object sender, RoutedEventArgs e)
        {
            context.InstallSite();
        }
    }
}
