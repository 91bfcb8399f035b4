/*
 * Gathers borrow-record search criteria (a borrower name plus two combo-box indexes), hands them
 * to the host through the Search delegate, then asks the host to close it via CloseCtrlAction.
 * Both delegates must be assigned before the search button is clicked; the clear button only
 * resets the inputs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// BorrowSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class BorrowSearchControl : UserControl
    {
        public Action<string, int, int> Search;
        public Action CloseCtrlAction;
        public BorrowSearchControl()
        {
            InitializeComponent();
            // The host receives only the selected positions in these two lists, so their item
            // order is what those index arguments mean.
            cbStatus.InitStyle(new ApproveStateSelection());
            cbRetStatus.InitStyle(new BorrowStatusList());

            // Non-admins cannot choose a borrower. Their searches always use their own name.
            if (!Cache.CurrentUserAuthority.IsAdmin)
            {
                spUser.Visibility = Visibility.Collapsed;
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Non-admins send the cached user's own name whatever the hidden text box holds;
            // SelectedIndex is -1 when nothing is selected.
            Search(Cache.CurrentUserAuthority.IsAdmin ? txtUser.Text : Cache.CurrentUser.UserName, cbStatus.SelectedIndex, cbRetStatus.SelectedIndex);
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtUser.Text = "";
            this.cbRetStatus.SetEmptyValue();
            this.cbStatus.SetEmptyValue();
        }
    }
}
