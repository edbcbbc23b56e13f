/*
 * Turns an IIS site state into a German display label for WPF bindings. A value that is not an
 * ObjectState yields an empty string, and states other than the four listed show as "unbekannt".
 * The conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Microsoft.Web.Administration;

namespace ZenreVex.Installer.DataStorage.Windows.Converters
{
    internal class SiteStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not ObjectState state)
            {
                return string.Empty;
            }

            return state switch
            {
                ObjectState.Stopped => "gestoppt",
                ObjectState.Stopping => "wird gestoppt",
                ObjectState.Starting => "wird gestartet",
                ObjectState.Started => "gestartet",
                _ => "unbekannt",
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Labels cannot be parsed back into states, so two-way bindings are not supported.
            throw new NotSupportedException();
        }
    }
}
