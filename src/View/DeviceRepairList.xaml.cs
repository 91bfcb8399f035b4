/*
 * Shows device repair requests in a grid bound to a DeviceRepairListViewModel. The top app bar
 * buttons and a right-click context menu both lead to the add, edit, approve and delete handlers.
 * Cache.CurrentUserAuthority decides what is offered: lab teachers can create requests and change
 * their own pending ones, and admins get approval in place of editing. Approving and editing open
 * a modal DeviceRepairDetail dialog. Incoming DeviceRepairModel messages replace the row with the
 * same Id and put it at the top. Messenger handlers are registered in the constructor and removed
 * when the window closes.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// DeviceRepairList.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceRepairList : MetroWindow
    {
        /// <summary>
        /// The four menu items are rebuilt on every right click by CreateContextMenuItems, so their
        /// visibility matches the current user and the row selected at that moment.
        /// </summary>
        private ContextMenuModel _deleteMenuItem;
        
        private ContextMenuModel _editMenuItem;

        private ContextMenuModel _addMenuItem;

        //审批申请
        private ContextMenuModel _approveMenuItem;
        
        /// <summary>
        /// Every action handler reads this. It is null when nothing is selected, and also when the
        /// selected item is not a DeviceRepairModel, because the cast uses as.
        /// </summary>
        public DeviceRepairModel CurrentModel
        {
            get
            {
                if (dgTable.SelectedItem == null)
                {
                    return null;
                }
                return dgTable.SelectedItem as DeviceRepairModel;
            }
        }
        
        /// <summary>
        /// Created with the window and set as its DataContext, so grid bindings and the search
        /// control share this one instance.
        /// </summary>
        private DeviceRepairListViewModel vm = new DeviceRepairListViewModel();

        public DeviceRepairList()
        {
            InitializeComponent();
            this.DataContext = vm;
            //注册全屏样式
            this.InitFullSreenWindowStyle();
            InitTopAppBar();
            // Registers handlers with this window as recipient; MetroWindow_Closed removes them
            // with Unregister(this).
            RegisterMessage();
            //注册搜索控件事件
            this.repairSearchCtrl.CloseCtrlAction = () => { this.searchParamterFlyout.IsOpen = false; };
            // The search control calls the view model's LoadByFilter directly, so filtering goes
            // through the view model rather than this window.
            this.repairSearchCtrl.Search = this.vm.LoadByFilter;
        }

        private void InitTopAppBar()
        {
            //设置标题
            this.topAppBar.tbTitle.Text = "实验设备维修管理";
            //设置权限
            this.topAppBar.btnAdd.Visibility = Cache.CurrentUserAuthority.IsLabTeacher ? Visibility.Visible : Visibility.Collapsed;
            //设置add操作
            this.topAppBar.AddAction = AddRepair;
            //设置delete操作
            this.topAppBar.DeleteAction = DeleteRepair;
            //审批申请：管理员权限
            if (Cache.CurrentUserAuthority.IsAdmin)
            {   //设置edit操作
                // The edit button is shared: admins get approval and other users get editing, and
                // the tooltip is changed to match.
                this.topAppBar.EditAction = ApproveRepair;
                this.topAppBar.btnEdit.ToolTip = "审批";
            }
            else
            {
                //设置edit操作
                this.topAppBar.EditAction = EditRepair;
                this.topAppBar.btnEdit.ToolTip = "修改";
            }
            //设置search操作
            this.topAppBar.SearchAction = () =>
            {
                searchParamterFlyout.IsOpen = true;
            };
            //设置close操作
            this.topAppBar.CloseAction = this.Close;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        private void RegisterMessage()
        {
            // Any ErrorInfo sent through the default messenger is shown as a one-button dialog
            // over this window.
            Messenger.Default.Register<ErrorInfo>(this, async (e) =>
            {
                await DialogManager.ShowMessageAsync(this, e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            // Upserts by Id. If a record with Id 5 sits at position 3, it is removed and the new
            // instance is inserted at index 0. A new Id is simply inserted at the top. Only the
            // first match is removed.
            Messenger.Default.Register<DeviceRepairModel>(this, (e) =>
            {
                var exist = vm.RepairRecordList.FirstOrDefault(i => i.Id == e.Id);
                if (exist != null)
                {
                    vm.RepairRecordList.Remove(exist);
                }
                vm.RepairRecordList.Insert(0, e);
            });
        }
        
        /// <summary>
        /// 加载页面
        /// </summary>
        private void DeviceRepairRecordList_Loaded(object sender, RoutedEventArgs e)
        {
            //获取申请列表
            vm.Load();
        }


        private void dgTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click that lands on no row clears the selection, so CurrentModel becomes null
            // and the toolbar actions return without doing anything.
            object selectedElement = CtrlHelper.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (selectedElement == null)
            {
                dgTable.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// A right click selects the row under the pointer before its menu opens. The row is found
        /// by matching Id, and a click off the rows clears the selection and offers only 新建.
        /// </summary>
        private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            object selectedElement = CtrlHelper.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (selectedElement != null && selectedElement is DeviceRepairModel)
            {
                // Matches by Id rather than by reference, and the first row with that Id is
                // selected.
                for (int i = 0; i < dgTable.Items.Count; i++)
                {
                    if ((dgTable.Items[i] as DeviceRepairModel).Id == (selectedElement as DeviceRepairModel).Id)
                    {
                        dgTable.SelectedIndex = i;
                        break;
                    }
                }
                // Must run before the menu builders, which read the item fields, and after the
                // selection is set, so HasEditAuth sees the clicked row.
                CreateContextMenuItems();
                CreateEditContextMenu(CurrentModel);
            }
            else
            {
                dgTable.SelectedIndex = -1;
                CreateContextMenuItems();
                CreateAddContextMenu();
            }
        }

        private void CreateContextMenuItems()
        {
            _deleteMenuItem = new ContextMenuModel();
            _deleteMenuItem.Header = "删除";
            // The delete item has no visibility rule; DeleteRepair checks permission itself and
            // explains a refusal.
            _deleteMenuItem.ClickAction = () => { DeleteRepair(); };
            _editMenuItem = new ContextMenuModel();
            _editMenuItem.Header = "修改";
            // The edit item is hidden when HasEditAuth is false for the row just selected.
            _editMenuItem.IsVisiable = HasEditAuth();
            _editMenuItem.ClickAction = () => { EditRepair(); };
            _addMenuItem = new ContextMenuModel();
            _addMenuItem.Header = "新建";
            _addMenuItem.IsVisiable = Cache.CurrentUserAuthority.IsLabTeacher;
            _addMenuItem.ClickAction = () => { AddRepair(); };
            _approveMenuItem = new ContextMenuModel();
            _approveMenuItem.Header = "审批";
            _approveMenuItem.IsVisiable = Cache.CurrentUserAuthority.IsAdmin;
            _approveMenuItem.ClickAction = () => { ApproveRepair(); };
        }

        //是否可修改
        private bool HasEditAuth()
        {
            // A lab teacher may edit or delete only their own request, and only while its status
            // is 0 (pending). An admin always may. With no row selected a lab teacher may not.
            return (Cache.CurrentUserAuthority.IsLabTeacher && CurrentModel != null && CurrentModel.ApplyerName == Cache.CurrentUser.UserName && CurrentModel.ApproveStatusId == 0) || 
                Cache.CurrentUserAuthority.IsAdmin;
        }

        /// <summary>
        /// Used for clicks off the rows, where only creating a request makes sense.
        /// </summary>
        private void CreateAddContextMenu()
        {
            List<ContextMenuModel> contextMenuList = new List<ContextMenuModel>();
            contextMenuList.Add(_addMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, contextMenuList);
        }

        private void CreateEditContextMenu(DeviceRepairModel model)
        {
            // The order is approve, then an empty ContextMenuModel, then edit and delete; approve
            // is hidden for non-admins by its IsVisiable flag.
            List<ContextMenuModel> contextMenuList = new List<ContextMenuModel>();
            contextMenuList.Add(_approveMenuItem);
            contextMenuList.Add(new ContextMenuModel());
            contextMenuList.Add(_editMenuItem);
            contextMenuList.Add(_deleteMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, contextMenuList);
        }

        /// <summary>
        /// 删除
        /// </summary>
        private async void DeleteRepair()
        {
            // With nothing selected, nothing happens.
            if (this.CurrentModel == null)
            {
                return;
            }
            // Delete uses the same rule as editing: a pending request of one's own, or any request
            // for an admin.
            if (this.HasEditAuth() == false)
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您无法删除设备 “{0}” 的维修申请，您不是申请人 或 该申请已被审批", this.CurrentModel.DeviceName),
                MessageDialogStyle.Affirmative,
                new MetroDialogSettings { AffirmativeButtonText = "确定" });
            }
            else
            {
                MessageDialogResult result = await this.ShowMessageAsync("温馨提示", string.Format("您确认要删除 “{0}” 对设备 “{1}” 的维修申请吗？", this.CurrentModel.ApplyerName, this.CurrentModel.DeviceName),
                MessageDialogStyle.AffirmativeAndNegative,
                new MetroDialogSettings { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
                if (result == MessageDialogResult.Affirmative)
                {
                    // CurrentModel is read again after the awaited dialog, so the row deleted is
                    // whichever is selected when the user confirms.
                    this.vm.DeleteRepairRecord(this.CurrentModel);
                }
            }
        }

        private void AddRepair()
        {
            // Opens the dialog in Apply status without assigning a record; ShowDialog blocks until
            // the dialog closes.
            DeviceRepairDetail detailView = new DeviceRepairDetail();
            detailView.Status = DetailViewStatus.Apply;
            detailView.ShowDialog();
        }

        /// <summary>
        /// 审批申请
        /// </summary>
        private async void ApproveRepair()
        {
            if (this.CurrentModel == null)
            {
                return;
            }
            // Only an admin with a request whose status is not 0 is refused. The message names the
            // current status through ConvertHelper.ApproveStatusConverter.
            if (Cache.CurrentUserAuthority.IsAdmin && this.CurrentModel.ApproveStatusId != 0)
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您已 “{0}” 对设备 “{1}” 的维修申请审批，无法重复审批", 
                    ConvertHelper.ApproveStatusConverter(this.CurrentModel.ApproveStatusId), this.CurrentModel.DeviceName),
                    MessageDialogStyle.Affirmative,
                    new MetroDialogSettings { AffirmativeButtonText = "确定" });
            }
            else
            {
                DeviceRepairDetail detailView = new DeviceRepairDetail();
                detailView.Status = DetailViewStatus.Approve;
                // The dialog gets the object returned by Clone instead of the grid's row instance.
                detailView.VM.RepairRecord = this.CurrentModel.Clone(typeof(DeviceRepairModel)) as DeviceRepairModel;
                detailView.ShowDialog();
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        private async void EditRepair()
        {
            if (this.CurrentModel == null)
            {
                return;
            }
            if (HasEditAuth() == false)
            {
                await this.ShowMessageAsync("温馨提示", string.Format("您无法修改对设备 “{0}” 的维修申请，您不是申请人 或 该申请已被审批", this.CurrentModel.DeviceName),
                MessageDialogStyle.Affirmative,
                new MetroDialogSettings { AffirmativeButtonText = "确定" });
            }
            else
            {
                DeviceRepairDetail detailView = new DeviceRepairDetail();
                // Editing uses the same Apply status as AddRepair and differs only in having
                // RepairRecord set from the selected row.
                detailView.Status = DetailViewStatus.Apply;
                detailView.VM.RepairRecord = this.CurrentModel.Clone(typeof(DeviceRepairModel)) as DeviceRepairModel;
                detailView.ShowDialog();
            }
        }

        /// <summary>
        /// 关闭时，注销消息
        /// </summary>
        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes every messenger registration made for this window, so closed windows stop
            // handling ErrorInfo and DeviceRepairModel messages.
            Messenger.Default.Unregister(this);
        }
    }
}
