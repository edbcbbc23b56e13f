/*
 * Maps a bool to Visible or Collapsed for WPF bindings, and back again. Any non-bool input
 * collapses the element. When converting back, Hidden and any non-Visibility value both give
 * false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZenreVex.Installer.DataStorage.Windows.Converters
{
    internal class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not bool visible)
            {
                return Visibility.Collapsed;
            }

            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not Visibility visibility)
            {
                return false;
            }

            return visibility == Visibility.Visible;
        }
    }
}
