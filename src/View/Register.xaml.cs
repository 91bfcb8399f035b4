/*
 * Registration window backed by RegisterViewModel. The constructor subscribes to error and close
 * messages before it creates the view model and sets it as DataContext, and it drops all
 * subscriptions on close. The register button passes the password box's text to the view model
 * directly, because PasswordBox.Password is not a bindable property.
 */
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// Register.xaml 的交互逻辑
    /// </summary>
    public partial class Register
    {
        private RegisterViewModel vm;

        public Register()
        {
            InitializeComponent();
            this.InitDialogWindowStyle();
            RegisterMessage();
            vm = new RegisterViewModel();
            this.Closed += delegate { GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this); };
            this.DataContext = vm;
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            txtloginName.SetEmptyValue();
            txtUserName.SetEmptyValue();
            txtCode.SetEmptyValue();
            vm.Register(txtPsd.Password);
        }

        private void RegisterMessage()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<RegisterErrorInfo>(this, async e =>
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定"
                };
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, metroDialogSettings);
            });
            // A CloseWindowMessage sent without a token reaches every window still registered for
            // it, so an open ScheduleDetail would close as well.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<CloseWindowMessage>(this, e => { this.Close(); });
        }
    }
}
