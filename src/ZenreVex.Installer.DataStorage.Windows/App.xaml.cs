using System.Windows;

using ZenreVex.Installer.DataStorage.Windows.Helpers;

namespace ZenreVex.Installer.DataStorage.Windows
{
    public partial class App : Application
    {
    }
}
