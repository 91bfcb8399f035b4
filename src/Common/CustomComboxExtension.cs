using System.Collections;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.Common
{
    public static class CustomComboxExtension
    {
        /// <summary>
        /// Fills Items from the list, so callers may insert more items; a null list leaves it empty.
        /// </summary>
        public static void InitStyle(this ComboBox comboBox, IEnumerable list)
        {
            comboBox.Items.Clear();
            if (list == null)
                return;
            foreach (var item in list)
            {
                comboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Clears the selection and the text.
        /// </summary>
        public static void SetEmptyValue(this ComboBox comboBox)
        {
            comboBox.SelectedIndex = -1;
            comboBox.Text = string.Empty;
        }
    }
}
