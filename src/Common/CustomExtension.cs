using MahApps.Metro.Controls;
using System.Windows;

namespace Norsavo.LabManageSystem.UI.Common
{
    /// <summary>
    /// Window styles shared by the program's windows.
    /// </summary>
    public static class CustomExtension
    {
        /// <summary>
        /// A main area: maximized, under the application's title.
        /// </summary>
        public static void InitFullSreenWindowStyle(this MetroWindow window)
        {
            window.Title = Constants.AppTitle;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// A dialog: centred, of fixed size, not in the task bar.
        /// </summary>
        public static void InitDialogWindowStyle(this MetroWindow window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }
    }
}
