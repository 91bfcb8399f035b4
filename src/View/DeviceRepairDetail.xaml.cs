/*
 * Shows one device repair record in a dialog window that works as an application form or an
 * approval form, chosen in the Loaded handler from the Status set by the caller. The constructor
 * creates the view model, binds it as DataContext and subscribes to messenger messages before the
 * window is shown. Saving copies control values into the view model's RepairRecord and asks it to
 * add or update the record. Approving confirms the chosen state first. The view model reports
 * errors and requests closing through messages, and the subscriptions are dropped when the window
 * closes.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norsavo.LabManageSystem.UI.View
{

    public partial class DeviceRepairDetail
    {
        /// <summary>
        /// Must be set before the window loads, because the Loaded handler reads it once to choose
        /// the layout and the button actions.
        /// </summary>
        public Norsavo.LabManageSystem.UI.Common.DetailViewStatus Status { get; set; }

        public DeviceRepairDetailViewModel VM { get; set; }

        public DeviceRepairDetail()
        {
            InitializeComponent();
            this.InitDialogWindowStyle();
            // Subscriptions use this window as recipient, so MetroWindow_Closed can remove all of
            // them with a single Unregister call.
            RegisterMessage();
            VM = new DeviceRepairDetailViewModel();
            this.DataContext = VM;
            // Starts at index 0, the pending state, so an apply form begins unapproved.
            this.cbStatus.ItemsSource = new ApproveStateSelection();
            this.cbStatus.SelectedIndex = 0;
        }

        private void RegisterMessage()
        {
            // Error messages from the view model are shown as a single-button MahApps dialog over
            // this window.
            Messenger.Default.Register<RepairDetailErrorInfo>(this, async e => {

                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail,
                                            MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                                            new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });

            Messenger.Default.Register<CloseWindowMessage>(this, e => this.Close());
        }

        private void DeviceRepairApprove_Loaded(object sender, RoutedEventArgs e)
        {
            // View mode changes nothing, so that window keeps the layout and button states from
            // the XAML.
            switch (Status)
            {
                case DetailViewStatus.Apply:
                    this.gridDetail.IsHitTestVisible = true;
                    this.Height = 440;
                    this.Title = "实验设备维修申请";
                    // The same two buttons are reused, and only their Click handlers differ by
                    // mode.
                    this.btnLeft.Click += (s, _) => Save();
                    this.gridRepairApprove.Visibility = Visibility.Collapsed;
                    this.btnRight.Click += (s, _) => this.Close();
                    this.gridBtn.Visibility = Visibility.Visible;
                    this.btnPrint.Visibility = Visibility.Collapsed;
                    break;
                case DetailViewStatus.Approve:
                    // Stops clicks on the detail fields so the approver cannot edit the
                    // application, while the approval section stays usable.
                    this.gridDetail.IsHitTestVisible = false;
                    this.Height = 585;
                    this.Title = "实验设备维修审批";
                    // The status id is used directly as the combo index, so ids must match the
                    // order in ApproveStateSelection.
                    this.cbStatus.SelectedIndex = VM.RepairRecord.ApproveStatusId;
                    // Applied explicitly because the SelectionChanged filter skips some selection
                    // changes, and an id of 0 leaves the index unchanged and raises no event.
                    this.ChangeApproveStatusCtrlStyle(this.cbStatus.SelectedIndex);
                    this.btnLeft.Click += (s, _) => Approve();
                    this.btnRight.Click += (s, _) => this.Close();
                    this.gridBtn.Visibility = Visibility.Visible;
                    this.btnPrint.Visibility = Visibility.Collapsed;
                    break;
                case DetailViewStatus.View:
                    break;
                default:
                    break;
            }
        }

        private void Save()
        {
            BindData();
            VM.AddOrUpdateRepairRecord();
        }

        private async void Approve()
        {
            // Id 0 is the pending state, so an approval must pick agree or reject before it can be
            // saved.
            if (VM.RepairRecord.ApproveStatusId == 0)
            {
                await this.ShowMessageAsync("温馨提示", "请选择审批状态", MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                            new MetroDialogSettings { AffirmativeButtonText = "确定" });
                return;
            }

            var result = await this.ShowMessageAsync("温馨提示", $"您确认 {ConvertHelper.ApproveStatusConverter(VM.RepairRecord.ApproveStatusId)} 实验室老师 {VM.RepairRecord.ApplyerName} 对设备 “{VM.RepairRecord.DeviceName}” 的维修申请吗？（审批完成后，无法再次进行审批）",
                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                        new MetroDialogSettings { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });

            // Only an explicit cancel aborts, and any other result saves the record.
            if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative) return;
            VM.AddOrUpdateRepairRecord();
        }

        private void BindData()
        {
            // Both date pickers must hold a date, or reading Value throws.
            this.VM.RepairRecord.ApplyDate = this.txtApplyDate.SelectedDate.Value.ToShortDateString();
            this.VM.RepairRecord.DeviceName = this.txtDeviceName.Text;
            this.VM.RepairRecord.PurchaseDate = this.txtPurchaseDate.SelectedDate.Value.ToShortDateString();
            this.VM.RepairRecord.ApproveSuggest = this.txtRefuseReason.Text;
            // Convert.ToInt32 rounds half to even, so a cost of 12.5 is stored as 12 and 13.5 as
            // 14.
            this.VM.RepairRecord.RepairCost = Convert.ToInt32(this.txtRepairCost.Value.Value);
            this.VM.RepairRecord.RepairCount = Convert.ToInt32(this.txtRepairCount.Value.Value);
            this.VM.RepairRecord.RepairReason = this.txtRepairReason.Text;
            this.VM.RepairRecord.ApproveStatusId = this.cbStatus.SelectedIndex;
        }

        #region  dialog and print style

        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An initial selection has no removed item, so only a real switch between states
            // restyles the controls.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
            {
                ChangeApproveStatusCtrlStyle(this.cbStatus.SelectedIndex);
            }
        }

        private void ChangeApproveStatusCtrlStyle(int status)
        {
            switch (status)
            {
                case 0: // 待审批
                    this.cbStatus.Background = new SolidColorBrush() { Color = Color.FromArgb(0xff, 0xff, 183, 0x00) };
                    // Returning to pending clears any suggestion text, so nothing is kept once the
                    // record is no longer approved or rejected.
                    this.txtRefuseReason.Text = "";
                    this.txtRefuseReason.IsEnabled = false;
                    break;

                case 1: // 同意
                    this.cbStatus.Background = new SolidColorBrush() { Color = Color.FromArgb(0xff, 0x00, 166, 0x00) };
                    this.txtRefuseReason.IsEnabled = true;
                    break;

                case 2: // 拒绝
                    this.cbStatus.Background = new SolidColorBrush() { Color = Color.FromArgb(0xff, 255, 0x00, 0x00) };
                    this.txtRefuseReason.IsEnabled = true;
                    break;

                default:
                    break;
            }
        }
        #endregion

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes every message subscription of this window, so a closed window no longer
            // receives messages.
            Messenger.Default.Unregister(this);
        }
    }
}
