/*
 * Binding converter that shows the "点击查看" link text when a device's has-picture value is true and
 * an empty string otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Norsavo.LabManageSystem.UI.Converter
{
    public class DeviceHasPicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Accepts a bool or a "True"/"False" string; other values can throw.
                bool hasPic = System.Convert.ToBoolean(value);
                if (hasPic == true)
                {
                    return "点击查看";
                }
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
