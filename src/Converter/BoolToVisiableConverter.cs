/*
 * Maps a value to Visibility for WPF bindings: null or anything that converts to false gives
 * Collapsed, and anything else gives Visible.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Norsavo.LabManageSystem.UI.Converter
{
    public class BoolToVisiableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is checked first so it collapses. Other values go through Convert.ToBoolean, so
            // a string such as "True" converts, but a string that is not a boolean throws.
            if (value == null || !System.Convert.ToBoolean(value))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
