/*
 * Shows users in a maximized, read-only list: the top bar keeps only search and close. The list
 * loads all users when the window opens, and the search control reloads it through the same
 * LoadUser with its own filter. ErrorInfo messages from the view model are shown as dialogs until
 * the window closes and unregisters.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// UserList.xaml 的交互逻辑
    /// </summary>
    public partial class UserList : MetroWindow
    {
        private UserListViewModel vm = new UserListViewModel();

        public UserList()
        {
            InitializeComponent();
            this.DataContext = vm;
            this.InitFullSreenWindowStyle();
            InitTopAppBar();
            Messenger.Default.Register<ErrorInfo>(this, async e =>
            {
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            // The search control calls the same LoadUser as the first load, with the name and type
            // it collects.
            userSearchCtrl.Search = vm.LoadUser;
            userSearchCtrl.CloseCtrlAction = () => { searchParamterFlyout.IsOpen = false; };
        }

        private void InitTopAppBar()
        {
            topAppBar.tbTitle.Text = "用户管理";
            // Add, edit and delete are hidden, so this window only lists and searches users.
            topAppBar.btnAdd.Visibility = Visibility.Collapsed;
            topAppBar.btnEdit.Visibility = Visibility.Collapsed;
            topAppBar.btnDelete.Visibility = Visibility.Collapsed;
            topAppBar.SearchAction = () => { searchParamterFlyout.IsOpen = true; };
            topAppBar.CloseAction = this.Close;
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A null name and type -1 load every user.
            vm.LoadUser(null, -1);
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes the ErrorInfo handler, so a closed window no longer shows errors.
            Messenger.Default.Unregister(this);
        }
    }
}
