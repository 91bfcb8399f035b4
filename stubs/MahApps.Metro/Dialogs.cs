// Stand-in for the MahApps.Metro UI library (not served here): its message dialog, shown with
// WPF's MessageBox.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle { Affirmative, AffirmativeAndNegative }

    public enum MessageDialogResult { Negative, Affirmative }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; }
        public string NegativeButtonText { get; set; }
    }

    public static class DialogManager
    {
        /// <summary>
        /// This blocks on a modal MessageBox and ignores the settings' button texts, unlike
        /// MahApps, which shows an awaitable in-window dialog with those labels.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            var buttons = style == MessageDialogStyle.Affirmative ? MessageBoxButton.OK : MessageBoxButton.OKCancel;
            var answer = window.IsVisible ? MessageBox.Show(window, message, title, buttons) : MessageBox.Show(message, title, buttons);
            return Task.FromResult(answer == MessageBoxResult.OK ? MessageDialogResult.Affirmative : MessageDialogResult.Negative);
        }
    }
}
