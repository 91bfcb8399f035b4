using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// UserSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserSearchControl
    {
        //创建一个委托，再搜索完的时候调用
        public Action<string, int> Search;

        public Action CloseCtrlAction;
        public UserSearchControl()
        {
            InitializeComponent();
            this.cbUserType.InitStyle(new UserTypeList());
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtUser.Text = "";
            this.cbUserType.SelectedIndex = -1;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The type is sent as the list index plus the first entry's code, LabTeacher (1). No
            // selection sends -1. Search and CloseCtrlAction must be assigned before a click.
            this.Search(txtUser.Text, this.cbUserType.SelectedIndex > -1 ? (this.cbUserType.SelectedIndex + (int)UserTypeEnum.LabTeacher) : -1);
            this.CloseCtrlAction();
        }
    }
}
