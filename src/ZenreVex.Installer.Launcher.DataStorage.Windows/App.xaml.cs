using System.Windows;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
