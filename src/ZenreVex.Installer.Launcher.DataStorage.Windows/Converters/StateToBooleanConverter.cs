using Microsoft.Web.Administration;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Converters
{
    internal class StateToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// The parameter is the number of the state (IIS's numbers) in which the button is greyed,
        /// so a button is disabled while the opposite change runs.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an ObjectState, including null, disables the button.
            if (value is not ObjectState state)
                return false;

            return (int)state != System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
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
