/*
 * Shows the login window and runs the start-up check before any login. The constructor styles the
 * window, subscribes to error and close messages, and binds a LoginViewModel. When the window
 * loads, it compares the server's "version" setting with the local one. A newer server version
 * blocks the client: a notice is shown, the download link may be opened, and the window closes.
 * Otherwise the server version is saved into the exe config, and a saved login name triggers an
 * automatic login.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Norsavo.LabManageSystem.UI.View
{
    public partial class Login : MetroWindow
    {
        /// <summary>
        /// One view model per window, used by the version check, the auto-login and the login
        /// button, so all of them act on the same instance.
        /// </summary>
        LoginViewModel vm;

        public Login()
        {
            this.InitializeComponent();

            Common.CustomExtension.InitFullSreenWindowStyle(this);

            RegisterMessage();

            vm = new LoginViewModel();
            this.DataContext = vm;

            // Removes this window's message handlers so a closed login window no longer reacts to
            // ErrorInfo or CloseWindowMessage.
            this.Closed += (s, e) => { GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this); };
            //初始化自动登录
            this.Loaded += Login_Loaded;
        }

        private async void Login_Loaded(object sender, RoutedEventArgs e)
        {
            // Auto-login runs only after the version check passes; when the client is blocked,
            // LoadConfig has already closed the window and returns false.
            if (await LoadConfig())
                LoginWithSave();
        }

        /// <summary>
        /// 检查版本
        /// </summary>
        /// <returns>客户端可继续使用时为true</returns>
        private async Task<bool> LoadConfig()
        {
            List<ConfigModel> configList = await vm.LoadConfig();
            // The server list must contain a "version" entry, because Find returns null when no
            // entry matches.
            string serverVersionText = configList.Find(i => i.Key == "version").Value;
            // Dots are stripped before parsing, so "1.3.0" becomes 130 and a local "1.2.3" becomes
            // 123; 130 > 123 blocks this client.
            int serverVersion = Convert.ToInt32(serverVersionText.Replace(".", ""));
            int curVersion = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["version"].Replace(".", ""));
            if (serverVersion > curVersion)
            {
                await this.ShowMessageAsync("温馨提示", "尊敬的用户您好，当前版本软件已停止使用，请点击确定按钮下载最新版客户端。由此给您带来的不便，我们深表歉意。", MessageDialogStyle.Affirmative, new MetroDialogSettings()
               {
                   AffirmativeButtonText = "确定",
               });
                //update
                Uri downloadUri;
                // The link is opened only if the "url" entry is an absolute http or https URI;
                // otherwise the window closes without opening anything.
                if (Uri.TryCreate(configList.Find(i=>i.Key=="url").Value, UriKind.Absolute, out downloadUri)
                    && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(downloadUri.AbsoluteUri);
                }
                this.Close();
                return false;
            }

            //save
            System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            // The server's text overwrites the local version whenever it is equal or lower, so
            // later reads of appSettings["version"] see the server value.
            cfg.AppSettings.Settings["version"].Value = serverVersionText;
            cfg.Save(ConfigurationSaveMode.Modified);
            // Reloads appSettings so ConfigurationManager.AppSettings returns the saved values in
            // this run.
            ConfigurationManager.RefreshSection("appSettings");
            return true;
        }

        private void LoginWithSave()
        {
            txtLoginName.Text = ConfigurationManager.AppSettings["loginName"];
            // The stored password is passed through UnprotectPsd before it is put in the box.
            txtPsd.Password = Common.ConvertHelper.UnprotectPsd(ConfigurationManager.AppSettings["psd"]);

            //自动登录
            if (txtLoginName.Text.Length > 0)
            {
                // Ticking the box makes the auto-login pass true for its third argument, the same
                // as a manual login with the box ticked.
                cbIsAutoLogin.IsChecked = true;
                vm.Login(txtLoginName.Text, txtPsd.Password, cbIsAutoLogin.IsChecked.Value);
            }
        }

        private void RegisterMessage()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<ErrorInfo>(this,
          async e => await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings()
          {
              AffirmativeButtonText = "确定",

          }));
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<Messages.CloseWindowMessage>(this, e =>
            {
                this.Close();
            });
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            vm.Login(txtLoginName.Text, txtPsd.Password, cbIsAutoLogin.IsChecked.Value);
        }

        /// <summary>
        /// Register
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            Register win = new Register();
            // ShowDialog blocks until the registration window closes.
            win.ShowDialog();
        }
    }
}
