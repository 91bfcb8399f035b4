/*
 * Search panel for repair requests. It reports a user id and a status index through Search and
 * then runs CloseCtrlAction. Only administrators see and use the user picker; everyone else is
 * searched by their own id.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// RepairSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class RepairSearchControl : UserControl
    {
        public Action<int, int> Search;
        public Action CloseCtrlAction;
        public RepairSearchControl()
        {
            InitializeComponent();
            // The user list is limited to lab teachers, and no user is selected at first.
            cbStatus.InitStyle(new ApproveStateSelection());
            userCbCtrl.Load(UserTypeEnum.LabTeacher, "请选择设备维修申请人");

            if (!Cache.CurrentUserAuthority.IsAdmin)
            {
                spUser.Visibility = Visibility.Collapsed;
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Search and CloseCtrlAction are called without a null check, so the host must set
            // both before the button is used.
            if (Cache.CurrentUserAuthority.IsAdmin)
            {
                // SelectUser gives Id -1 when nothing is chosen.
                Search(userCbCtrl.SelectUser.Id, cbStatus.SelectedIndex);
            }
            else
            {
                Search(Cache.CurrentUser.Id, cbStatus.SelectedIndex);
            }
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            cbStatus.SetEmptyValue();
            userCbCtrl.cbUser.SetEmptyValue();
        }
    }
}
