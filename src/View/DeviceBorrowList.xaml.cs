/*
 * Lists the device borrow records in a maximized window and routes each action to the detail
 * dialog with a BorrowViewStatus. The grid selection is the working record: CurrentModel reads it,
 * and a right-click first moves the selection to the row under the pointer. Detail dialogs edit a
 * clone, and the window learns of a saved record only through a DeviceBorrowModel message, which
 * replaces or prepends the row. Edit and delete rights are decided from
 * Cache.CurrentUserAuthority, the current user's Id and the record's ApproveStatus, where 0 is
 * pending. Message handlers are registered in the constructor and removed when the window closes.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// DeviceBorrowList.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceBorrowList : MetroWindow
    {
        private DeviceBorrowListViewModel vm = new DeviceBorrowListViewModel();

        /// <summary>
        /// null when no row is selected.
        /// </summary>
        public DeviceBorrowModel CurrentModel
        {
            get { return dgTable.SelectedItem as DeviceBorrowModel; }
        }

        public DeviceBorrowList()
        {
            InitializeComponent();
            this.DataContext = vm;
            this.InitFullSreenWindowStyle();
            InitTopAppBar();
            RegisterMessage();
            // The search control hands its filter to the view model, and closing the control only
            // hides the flyout it sits in.
            borrowSearchCtrl.Search = vm.LoadBorrowRecordListByFilter;
            borrowSearchCtrl.CloseCtrlAction = () => { searchParamterFlyout.IsOpen = false; };
        }

        private void InitTopAppBar()
        {
            topAppBar.tbTitle.Text = "设备借用管理";
            topAppBar.AddAction = () => new DeviceBorrowDetail().ShowDialog();
            topAppBar.EditAction = Edit;
            // The tooltip matches the Edit branches: an admin gets the approve label, anyone else
            // the edit label.
            topAppBar.btnEdit.ToolTip = Cache.CurrentUserAuthority.IsAdmin ? "审批" : "修改";
            topAppBar.DeleteAction = Delete;
            topAppBar.SearchAction = () => { searchParamterFlyout.IsOpen = true; };
            topAppBar.CloseAction = this.Close;
        }

        private void RegisterMessage()
        {
            // Errors from the view model come in as ErrorInfo messages and are shown here as a
            // one-button dialog.
            Messenger.Default.Register<ErrorInfo>(this, async e =>
            {
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            // A saved record replaces its row, or comes in as a new first row.
            Messenger.Default.Register<DeviceBorrowModel>(this, e =>
            {
                var exist = vm.BorrowList.FirstOrDefault(i => i.Id == e.Id);
                if (exist != null)
                {
                    vm.BorrowList.Remove(exist);
                }
                vm.BorrowList.Insert(0, e);
            });
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads every record once the window is shown; LoadByFilter on the service serves the
            // search flyout.
            vm.LoadBorrowRecordList();
        }

        private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selecting the row under the pointer makes CurrentModel point at it, which ShowDetail
            // needs. Over empty space the menu is removed, so no menu shows.
            var model = CtrlHelper.GetElementFromPoint(dgTable, e.GetPosition(dgTable)) as DeviceBorrowModel;
            dgTable.SelectedItem = model;
            if (model == null)
            {
                dgTable.ContextMenu = null;
                return;
            }
            CtrlHelper.CreateContextMenu(dgTable, new List<ContextMenuModel>
            {
                new ContextMenuModel { Header = "查看", ClickAction = () => ShowDetail(BorrowViewStatus.View) },
                new ContextMenuModel
                {
                    Header = "归还",
                    // An approved record is given back by an admin or the device's charger.
                    IsVisiable = model.ApproveStatus == 1 && (Cache.CurrentUserAuthority.IsAdmin || model.Charger == Cache.CurrentUser.UserName),
                    ClickAction = () => ShowDetail(BorrowViewStatus.GiveBack)
                }
            });
        }

        /// <summary>
        /// A double-click outside any row leaves no selection and opens nothing.
        /// </summary>
        private void dgTable_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (CurrentModel != null)
            {
                ShowDetail(BorrowViewStatus.View);
            }
        }

        /// <summary>
        /// The page works on a clone; the list changes only through the saved-record message.
        /// </summary>
        private void ShowDetail(BorrowViewStatus status)
        {
            // ShowDialog blocks until the detail closes; the clone keeps unsaved edits off the
            // grid row.
            new DeviceBorrowDetail(status, CurrentModel.Clone(typeof(DeviceBorrowModel)) as DeviceBorrowModel).ShowDialog();
        }

        /// <summary>
        /// An admin always may; the applicant only while the record is pending.
        /// </summary>
        private bool HasEditAuth()
        {
            // For a user with Id 5: a record with ApplyerId 5 and ApproveStatus 0 passes; the same
            // record at status 1 or 2 does not.
            return Cache.CurrentUserAuthority.IsAdmin || (CurrentModel.ApplyerId == Cache.CurrentUser.Id && CurrentModel.ApproveStatus == 0);
        }

        /// <summary>
        /// An admin approves a pending record; the applicant edits an own record while it is pending.
        /// </summary>
        private async void Edit()
        {
            if (CurrentModel == null)
            {
                return;
            }
            // The admin branches come first, so by the HasEditAuth branch the user is not an admin
            // and only the applicant-and-pending test counts.
            if (Cache.CurrentUserAuthority.IsAdmin && CurrentModel.ApproveStatus != 0)
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您已 “{0}” 对设备 “{1}” 的借用申请审批，无法重复审批",
                    ConvertHelper.ApproveStatusConverter(CurrentModel.ApproveStatus), CurrentModel.DeviceName),
                    MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            }
            else if (Cache.CurrentUserAuthority.IsAdmin)
            {
                ShowDetail(BorrowViewStatus.Approve);
            }
            else if (HasEditAuth())
            {
                ShowDetail(BorrowViewStatus.Edit);
            }
            else
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您无法修改对设备 “{0}” 的借用申请，您不是申请人 或 该申请已被审批", CurrentModel.DeviceName),
                    MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            }
        }

        private async void Delete()
        {
            if (CurrentModel == null)
            {
                return;
            }
            // Delete uses the same rule as edit, so an admin may delete a record whatever its
            // status.
            if (!HasEditAuth())
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您无法删除对设备 “{0}” 的借用申请，您不是申请人 或 该申请已被审批", CurrentModel.DeviceName),
                    MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
                return;
            }
            var result = await this.ShowMessageAsync("温馨提示", string.Format("您确认要删除 “{0}” 对设备 “{1}” 的借用申请吗？", CurrentModel.ApplyerName, CurrentModel.DeviceName),
                MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
            if (result == MessageDialogResult.Affirmative)
            {
                // Runs only after the user confirms in the dialog.
                vm.DeleteBorrowRecord(CurrentModel);
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Unregister removes every handler this window added, so a closed window no longer
            // gets ErrorInfo or saved-record messages.
            Messenger.Default.Unregister(this);
        }
    }
}
