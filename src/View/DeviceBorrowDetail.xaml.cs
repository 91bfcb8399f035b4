/*
 * Drives one borrow-record window whose layout and save behaviour depend on ViewStatus: apply,
 * edit, view, approve or give back. The constructors create the view model and make it the
 * DataContext. They also fill the return-status and approval combos and subscribe to messenger
 * errors and close requests, then store the caller's status and record. When the window loads,
 * InitData starts fetching devices while the status switch hides or locks grids and sets title and
 * height. It also attaches button handlers that save through the view model's AddOrUpdate, and
 * messenger registrations are dropped when the window closes.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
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
    /// <summary>
    /// 设备借用记录详情界面
    /// </summary>
    public partial class DeviceBorrowDetail : MetroWindow
    {
        /// <summary>
        /// Created with the window and set as its DataContext in Init; every button handler saves
        /// through this same instance.
        /// </summary>
        private DeviceBorrowDetailViewModel borrowVM = new DeviceBorrowDetailViewModel();
        /// <summary>
        /// 窗口显示状态
        /// </summary>
        public BorrowViewStatus ViewStatus { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceBorrowDetail()
        {
            InitializeComponent();
            Init();
            // The parameterless form always opens in Apply mode with no record passed in.
            ViewStatus = BorrowViewStatus.Apply;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="status">界面显示状态</param>
        /// <param name="model">借用记录</param>
        public DeviceBorrowDetail(BorrowViewStatus status, DeviceBorrowModel model)
        {
            InitializeComponent();
            Init();
            ViewStatus = status;
            // The record is given to the view model after it became the DataContext, so InitData
            // and the page setup read it later from borrowVM.
            borrowVM.BorrowRecord = model;
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        private void Init()
        {
            RegisterMessage();
            this.DataContext = borrowVM;
            // Selecting index 0 gives both combos a starting value; for cbStatus this first
            // selection has no removed item, so cbStatus_SelectionChanged skips it and the approve
            // and give-back setups apply the style themselves.
            this.cbReturnStatus.ItemsSource = new BorrowStatusList();
            this.cbReturnStatus.SelectedIndex = 0;
            this.cbStatus.ItemsSource = new ApproveStateSelection();
            this.cbStatus.SelectedIndex = 0;
            this.InitDialogWindowStyle();
        }

        /// <summary>
        /// 消息订阅
        /// </summary>
        private void RegisterMessage()
        {
            // 错误消息处理
            Messenger.Default.Register<BorrowDetailErrorInfo>(this, async e =>
            {
                // Errors arrive as BorrowDetailErrorInfo messages and are shown as a one-button
                // dialog on this window.
                var metroDialogSettings = new MetroDialogSettings() { AffirmativeButtonText = "确定" };
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, metroDialogSettings);
            });
            // Registered by message type with no token, so any CloseWindowMessage sent while this
            // window is registered closes it.
            Messenger.Default.Register<CloseWindowMessage>(this, e => this.Close());
        }

        /// <summary>
        /// 窗口加载完成事件处理
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // InitData is async void and not awaited: it returns at its first await, so the switch
            // below runs before the device list has loaded.
            InitData();
            switch (ViewStatus)
            {
                case BorrowViewStatus.Apply:
                    InitPageWithApplyStatus();
                    break;
                case BorrowViewStatus.Edit:
                    InitPageWithEditStatus();
                    break;
                case BorrowViewStatus.View:
                    InitPageWithViewStatus();
                    break;
                case BorrowViewStatus.Approve:
                    InitPageWithApproveStatus();
                    break;
                case BorrowViewStatus.GiveBack:
                    InitPageWithGiveBack();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        private async void InitData()
        {
            // Once the device list arrives, an existing record's device name and charger are
            // written into the controls directly.
            var ret = await borrowVM.LoadDeviceList();
            this.cbDeviceName.InitStyle(ret);
            if (borrowVM.BorrowRecord != null)
            {
                this.cbDeviceName.Text = borrowVM.BorrowRecord.DeviceName;
                this.cbDeviceName.IsDropDownOpen = false;
                this.txtDeviceCharger.Text = borrowVM.BorrowRecord.Charger;
            }
        }

        /// <summary>
        /// 设备选择改变后显示设备负责人
        /// </summary>
        private void cbDeviceName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null or non-DeviceModel selection leaves the charger text unchanged.
            var device = this.cbDeviceName.SelectedItem as DeviceModel;
            if (device != null)
                this.txtDeviceCharger.Text = device.Charger;
        }

        /// <summary>
        /// 设备借用申请界面初始化
        /// </summary>
        private void InitPageWithApplyStatus()
        {
            this.gridApprove.Visibility = Visibility.Hidden;
            this.gridReturn.Visibility = Visibility.Hidden;
            this.Title = "实验设备借用申请";
            // Apply and edit both hide the approval and return grids, so the window is shrunk to
            // the detail area.
            this.Height = 330;
            this.btnLeft.Content = "保存";
            this.btnRight.Content = "取消";
            // BindData runs first so the chosen device's id, name and charger are on the record
            // before AddOrUpdate saves it.
            this.btnLeft.Click += (s, _) => { BindData(); borrowVM.AddOrUpdate(); };
            this.btnRight.Click += (s, _) => this.Close();
        }

        /// <summary>
        /// 设备借用记录界面初始化
        /// </summary>
        private void InitPageWithEditStatus()
        {
            this.gridApprove.Visibility = Visibility.Hidden;
            this.gridReturn.Visibility = Visibility.Hidden;
            this.Title = "实验设备借用申请修改";
            this.Height = 330;
            this.btnLeft.Content = "保存";
            this.btnRight.Content = "取消";
            this.btnLeft.Click += (s, _) => { BindData(); borrowVM.AddOrUpdate(); };
            this.btnRight.Click += (s, _) => this.Close();
        }

        /// <summary>
        /// 设备借用记录详情界面初始化
        /// </summary>
        private void InitPageWithViewStatus()
        {
            // View mode keeps every area visible but blocks mouse input on them and hides the
            // button row, giving a read-only window.
            this.gridDetail.IsHitTestVisible = false;
            this.gridApprove.IsHitTestVisible = false;
            this.gridReturn.IsHitTestVisible = false;
            this.cbDeviceName.IsHitTestVisible = false;
            this.gridBtnNormal.Visibility = Visibility.Hidden;
            this.Title = "设备借用记录查看";
            this.Height = 600;
        }

        /// <summary>
        /// 设备借用审批界面初始化
        /// </summary>
        private void InitPageWithApproveStatus()
        {
            this.gridDetail.IsHitTestVisible = false;
            this.cbDeviceName.IsHitTestVisible = false;
            this.gridReturn.Visibility = Visibility.Hidden;
            this.Title = "实验室设备借用审批";
            this.Height = 480;
            // Applies the colour and suggestion-box state for the current approval index, since
            // the selection made in Init did not pass the change filter.
            ChangeApproveStatusCtrlStyle(cbStatus.SelectedIndex);
            this.btnLeft.Content = "确定";
            this.btnRight.Content = "取消";
            // No BindData here: the device combo is locked in this mode, so the record's device
            // fields are saved as they were.
            this.btnLeft.Click += (s, _) => borrowVM.AddOrUpdate();
            this.btnRight.Click += (s, _) => this.Close();
        }

        /// <summary>
        /// 设备借用归还界面初始化
        /// </summary>
        private void InitPageWithGiveBack()
        {
            this.gridDetail.IsHitTestVisible = false;
            this.gridApprove.IsHitTestVisible = false;
            this.cbDeviceName.IsHitTestVisible = false;
            this.Title = "实验设备借用归还";
            this.Height = 610;
            ChangeApproveStatusCtrlStyle(cbStatus.SelectedIndex);
            this.btnLeft.Content = "确定";
            this.btnRight.Content = "取消";
            this.btnLeft.Click += async (s, _) =>
            {
                // Only when the record's BorrowStatus is 2 is a confirmation asked for; choosing
                // cancel returns before AddOrUpdate, and any other status saves straight away.
                if (borrowVM.BorrowRecord.BorrowStatus == 2)
                {
                    var ret = await this.ShowMessageAsync("温馨提示", "您确认修改设备状态为“已归还”？设备归还后，您无法再对该借用记录进行修改。",
                                                          MessageDialogStyle.AffirmativeAndNegative,
                                                          new MetroDialogSettings() { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
                    if (ret == MessageDialogResult.Negative) return;
                }
                borrowVM.AddOrUpdate();
            };
            this.btnRight.Click += (s, _) => this.Close();
        }

        /// <summary>
        /// 记录数据绑定
        /// </summary>
        private void BindData()
        {
            // 设备信息
            if (cbDeviceName.SelectedIndex > -1)
            {
                // Id is nullable and read with .Value, which throws InvalidOperationException if
                // the selected device has no id.
                borrowVM.BorrowRecord.DeviceId = (cbDeviceName.SelectedItem as DeviceModel).Id.Value;
                borrowVM.BorrowRecord.DeviceName = (cbDeviceName.SelectedItem as DeviceModel).Name;
                borrowVM.BorrowRecord.Charger = (cbDeviceName.SelectedItem as DeviceModel).Charger;
            }
        }

        /// <summary>
        /// 状态下拉列表中的下列状态转换事件
        /// </summary>
        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Requiring both a removed and an added item ignores a first selection or a clearing;
            // for example, setting index 0 from -1 in Init leaves RemovedItems empty and does
            // nothing.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
                ChangeApproveStatusCtrlStyle(cbStatus.SelectedIndex);
        }

        /// <summary>
        /// 改变审批下拉列表样式，并设置界面Enabled状态
        /// </summary>
        /// <param name="status">状态</param>
        private void ChangeApproveStatusCtrlStyle(int status)
        {
            switch (status)
            {
                // Index 0 paints the combo amber and empties and disables the suggestion box;
                // indices 1 and 2 paint it green or red and enable the box without clearing it,
                // and other indices change nothing.
                case 0:
                    cbStatus.Background =
                        new SolidColorBrush { Color = Color.FromArgb(255, 255, 183, 0) };
                    txtApproveSuggest.Text = "";
                    txtApproveSuggest.IsEnabled = false;
                    break;
                case 1:
                    cbStatus.Background =
                        new SolidColorBrush { Color = Color.FromArgb(255, 0, 166, 0) };
                    txtApproveSuggest.IsEnabled = true;
                    break;
                case 2:
                    cbStatus.Background =
                        new SolidColorBrush { Color = Color.FromArgb(255, 255, 0, 0) };
                    txtApproveSuggest.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Without this the messenger would keep the closed window and still show its dialogs.
            Messenger.Default.Unregister(this);
        }

        private void cbReturnStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only return-status index 2 enables the return description and the actual return date
            // picker; any other index disables both.
            txtDeviceReturnStatus.IsEnabled = cbReturnStatus.SelectedIndex == 2;
            dpActualReturn.IsEnabled = cbReturnStatus.SelectedIndex == 2;
        }

    }
}
