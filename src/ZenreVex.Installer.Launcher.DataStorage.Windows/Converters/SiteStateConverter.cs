using Microsoft.Web.Administration;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Converters
{
    internal class SiteStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = ObjectState.Unknown;
            // Any value that is not an ObjectState, including null, shows as an empty string
            // rather than "unbekannt".
            if (value is ObjectState objectState)
                state = objectState;
            else return string.Empty;

            var result = state switch
            {
                ObjectState.Stopped => "gestoppt",
                ObjectState.Stopping => "wird gestoppt",
                ObjectState.Starting => "wird gestartet",
                ObjectState.Started => "gestartet",
                _ => "unbekannt"
            };
            return result;
        }

        /// <summary>
        /// The converter only supports one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
