using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.Common
{
    public static class TextBoxHelper
    {

        /// <summary>
        /// Callers pass the TextBox as object; the text is only written when it is already empty.
        /// </summary>
        public static void SetEmptyValue(this object textBox)
        {
            var box = textBox as TextBox;
            if (box.Text.Length == 0)
            {
                box.Text = string.Empty;
            }
        }
    }
}
