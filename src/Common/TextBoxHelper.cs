using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.Common
{
    public static class TextBoxHelper
    {

        /// <summary>
        /// Callers pass the TextBox as object; an empty box pushes its empty text to its binding's
        /// source, so the view model's validation sees a field that was never typed into.
        /// </summary>
        public static void SetEmptyValue(this object textBox)
        {
            var box = textBox as TextBox;
            if (box.Text.Length == 0)
            {
                box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
