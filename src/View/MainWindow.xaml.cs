/*
 * Main menu window shown after login, bound to a MainViewModel. On load it shows the unread lab
 * booking count. Picking a menu entry opens that module's window and closes this one. Logging out
 * blanks the saved login name and password in the exe config and reopens Login. The about button
 * shows the version kept in appSettings.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Norsavo.LabManageSystem.UI.View
{
    public partial class MainWindow : MetroWindow
    {
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private WindowState fws;

        /// <summary>
        /// Created when the field is initialised, before the constructor body runs, and then used
        /// as the DataContext.
        /// </summary>
        MainViewModel vm = new MainViewModel();
        public MainWindow()
        {
            this.InitializeComponent();

            Common.CustomExtension.InitFullSreenWindowStyle(this);

            this.DataContext = vm;
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Uses a new LabBookingListViewModel only to fetch the count, then shows it as text.
            tbNotifyCount.Text = (await new LabBookingListViewModel().LoadUnReadLabBookingCount()).ToString();
        }

        private void InitIcon()
        {
            notifyIcon = new System.Windows.Forms.NotifyIcon();//实例化托盘组件
            notifyIcon.Text = "实验室管理系统";//设置托盘提示文本
            // A relative path, resolved against the process's current directory.
            notifyIcon.Icon = new System.Drawing.Icon("Resources/logo.ico");//设置图标
            notifyIcon.MouseDoubleClick += notifyIcon_MouseDoubleClick;

            this.StateChanged += MainWindow_StateChanged;
        }

        private void MainWindow_StateChanged(object sender, EventArgs e)
        {


        }

        void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// list导航控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below fires this handler again; this return ends that
            // second call.
            if (list.SelectedIndex == -1)
            {
                return;
            }
            ListBoxItem li = list.SelectedItem as ListBoxItem;
            // Clearing the selection lets the same entry be chosen again later.
            list.SelectedIndex = -1;
            // Each item must be a ListBoxItem whose Tag matches one of the module names below.
            switch (li.Tag.ToString())
            {
                case "实验设备管理":
                    new DeviceInfoList().Show();
                    break;
                case "设备维修管理":
                    new DeviceRepairList().Show();
                    break;
                case "设备借用管理":
                    new DeviceBorrowList().Show();
                    break;
                case "实验室管理":
                    new LabInfoList().Show();
                    break;
                case "实验室预约管理":
                    new LabBookingList().Show();
                    break;
                case "实验课表管理":
                    new ScheduleList().Show();
                    break;
                case "用户管理":
                    new UserList().Show();
                    break;
            }
            // This runs after the switch, so the menu closes even when the Tag matches no case.
            this.Close();
        }

        private void btnChangePsd_Click(object sender, RoutedEventArgs e)
        {
            new ChangePsd().ShowDialog();
        }

        private void btnUnLogin_Click(object sender, RoutedEventArgs e)
        {
            System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            // With the name blank, the next Login window skips auto-login, because LoginWithSave
            // checks for a non-empty name.
            cfg.AppSettings.Settings["loginName"].Value = "";
            cfg.AppSettings.Settings["psd"].Value = "";
            cfg.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            // The new Login window runs the server version check again when it loads.
            new Login().Show();
            this.Close();
        }
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            // This value is the server version text that Login's check wrote to the config.
            await this.ShowMessageAsync("示例学院实验室管理系统", string.Format("版本号：{0}", ConfigurationManager.AppSettings["version"]), MessageDialogStyle.Affirmative, new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",

            });
        }

        private void spNotify_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the booking list for the pending bookings and then closes the menu.
            new LabBookingList().Show();
            this.Close();
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {

        }
    }
}
