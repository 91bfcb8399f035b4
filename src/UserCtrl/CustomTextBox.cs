/*
 * A TextBox subclass that hooks its own LostFocus handler at construction, which reassigns Text to
 * string.Empty whenever the text has zero length.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    public class CustomTextBox : TextBox
    {
        public CustomTextBox()
            : base()
        {
            this.LostFocus += new RoutedEventHandler(CustomTextBox_LostFocus);
        }

        void CustomTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Text.Length == 0)
            {
                this.Text = string.Empty;
            }
        }
    }
}
