/*
 * Turns an IIS site's ObjectState into a German status label for one-way display in bindings.
 */
using Microsoft.Web.Administration;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Converters
{
    internal class SiteStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not an ObjectState yields an empty string rather than a
            // label.
            if (value is not ObjectState state)
                return string.Empty;

            // States not listed, such as Unknown, fall to the default label.
            return state switch
            {
                ObjectState.Stopped => "gestoppt",
                ObjectState.Stopping => "wird gestoppt",
                ObjectState.Starting => "wird gestartet",
                ObjectState.Started => "gestartet",
                _ => "unbekannt"
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
