/*
 * Shows a list of lab devices from a DeviceListViewModel, which becomes the window's DataContext.
 * It loads every device once the window is loaded, and it runs filtered searches through the
 * search control in a flyout. Mouse handlers on the grid track the selected device. A right click
 * builds context menu items whose visibility depends on the current user's role, and edit and
 * delete check that permission again before they act. Device and error messages arrive through the
 * MVVM Light Messenger. A device message updates the list and an error message shows a dialog, and
 * all registrations are removed when the window closes.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;	

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// DeviceInfoList.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceInfoList : MetroWindow
    {
        /// <summary>
        /// Backing field for SelectDevice. Left and right clicks on the grid set it, and edit,
        /// delete, view, the picture viewer and HasEditAuth all read it.
        /// </summary>
        private DeviceModel selectDevice;

        /// <summary>
        /// Created together with the window and set as its DataContext. The DeviceModel message
        /// handler changes its DeviceList directly.
        /// </summary>
        DeviceListViewModel vm = new DeviceListViewModel();

        public DeviceInfoList()
        {
            InitializeComponent();
            this.InitFullSreenWindowStyle();
            // Registers in the constructor, so messages sent while this window is open reach it.
            // MetroWindow_Closed removes the registrations.
            RegisterMessager();
            this.DataContext = vm;
            // Device loading waits for the Loaded event instead of running in the constructor.
            this.Loaded +=async (s, e) => await vm.LoadAllDevice();
            // The search control calls the view model's filter method itself, and its close action
            // only hides the flyout.
            deviceSearchCtrl.Search =vm.LoadDeviceByFilter;
            deviceSearchCtrl.CloseCtrlAction = ()=> { searchParamterFlyout.IsOpen = false; };
            InitTopAppBar();
        }

        #region 私有属性
        DeviceModel SelectDevice
        {
            get { return selectDevice; }
            set { selectDevice = value; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// The top bar keeps only its title and its close action; the search, add, delete and edit
        /// buttons are hidden.
        /// </summary>
        private void InitTopAppBar()
        {
            topAppBar.tbTitle.Text = "实验设备管理";
            topAppBar.btnSearch.Visibility = Visibility.Collapsed;
            topAppBar.btnAdd.Visibility = Visibility.Collapsed;
            topAppBar.btnDelete.Visibility = Visibility.Collapsed;
            topAppBar.btnEdit.Visibility = Visibility.Collapsed;
            topAppBar.CloseAction = ()=>this.Close();
        }
        private void RegisterMessager()
        {
            // Removes any row with the same Id and then inserts the received model at index 0, so
            // the list never holds that Id twice and the changed device moves to the top. For
            // example, with [A(1), B(2)], a message carrying B'(2) gives [B', A].
            Messenger.Default.Register<DeviceModel>(this, (e) =>
            {
                var orgItem = vm.DeviceList.FirstOrDefault(i => i.Id == e.Id);
                if (orgItem != null)
                    vm.DeviceList.Remove(orgItem);
                vm.DeviceList.Insert(0, e);
            });
            // Shows the error title and detail in a dialog that has a single confirm button.
            Messenger.Default.Register<ErrorInfo>(this, async (e) =>
            {
                var settings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定",
                };
                await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                    this,
                    e.ErrorTitle,
                    e.ErrorDetail,
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                    settings);
            });
        }
        #endregion

        #region 鼠标右击菜单
        private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the pointer, selects it by matching Id and shows the edit menu.
            // Clicking empty space clears the selection and shows the add menu. The search is by Id
            // rather than reference because a row may have been replaced by an incoming update.
            object obj = CtrlHelper.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            // The right click selects a row only when the hit element is a DeviceModel; any other
            // result leads to the add menu.
            if (obj != null && obj is DeviceModel)
            {
                for (int i = 0; i < dgTable.Items.Count; i++)
                {
                    if ((dgTable.Items[i] as DeviceModel).Id == (obj as DeviceModel).Id)
                    {
                        dgTable.SelectedIndex = i;
                        SelectDevice = dgTable.Items[i] as DeviceModel;
                        CreateContextMenuItems();
                        ShowEditMenu();
                        return;
                    }
                }
            }
            else
            {
                // Clears the grid's highlight before the add menu is built, so no row looks
                // selected.
                dgTable.SelectedIndex = -1;
                CreateContextMenuItems();
                ShowAddMenu();
            }
        }

        private void dgTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If the hit element is not a DeviceModel, the cast gives null and SelectDevice is set
            // to null.
            object selectObj = CtrlHelper.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            if (selectObj == null)
            {
                dgTable.SelectedIndex = -1;
                return;
            }

            SelectDevice = selectObj as DeviceModel;
        }


        /// <summary>
        /// Uses the SelectDevice set by the left-button-down that comes before the double click.
        /// </summary>
        private void dgTable_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewDevice();
        }


        private ContextMenuModel _addMenuItem;
        private ContextMenuModel _editMenuItem;
        private ContextMenuModel _deleteMenuItem;
        /// <summary>
        /// The items are rebuilt on every right click, so their visibility reflects the role and
        /// the current SelectDevice at that moment. SelectDevice must therefore be set before this
        /// call, because HasEditAuth reads it. Add is visible to admins and lab teachers of any
        /// device.
        /// </summary>
        private void CreateContextMenuItems()
        {
            _addMenuItem = new ContextMenuModel();
            _addMenuItem.Header = "新建";
            _addMenuItem.IsVisiable = Cache.CurrentUserAuthority.IsAdmin || Cache.CurrentUserAuthority.IsLabTeacher;
            _addMenuItem.ClickAction = () =>
            {
                AddDevice();
            };

            _editMenuItem = new ContextMenuModel();
            _editMenuItem.Header = "修改";
            _editMenuItem.IsVisiable = HasEditAuth();
            _editMenuItem.ClickAction = () =>
            {
                EditDevice();
            };

            _deleteMenuItem = new ContextMenuModel();
            _deleteMenuItem.Header = "删除";
            _deleteMenuItem.IsVisiable = HasEditAuth();
            _deleteMenuItem.ClickAction = () =>
            {
                DeleteDevice();
            };

        }

        private bool HasEditAuth()
        {
            // Admins may edit any device. Lab teachers may edit only devices whose ChargerId
            // matches the current user's Id; with no selection a lab teacher may edit nothing.
            return  Cache.CurrentUserAuthority.IsAdmin ||
                    (Cache.CurrentUserAuthority.IsLabTeacher && SelectDevice != null && SelectDevice.ChargerId == Cache.CurrentUser.Id);
        }

        /// <summary>
        /// Sets the grid's context menu to just the add item. The returned list is not used by the
        /// callers here.
        /// </summary>
        private List<ContextMenuModel> ShowAddMenu()
        {
            List<ContextMenuModel> menuItems = new List<ContextMenuModel>();
            menuItems.Add(_addMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, menuItems);
            return menuItems;
        }

        /// <summary>
        /// Sets the grid's context menu to the edit and delete items, whose visibility was fixed in
        /// CreateContextMenuItems.
        /// </summary>
        private List<ContextMenuModel> ShowEditMenu()
        {
            List<ContextMenuModel> menuItems = new List<ContextMenuModel>();
            menuItems.Add(_editMenuItem);
            menuItems.Add(_deleteMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, menuItems);
            return menuItems;
        }
        #endregion

        #region 顶部菜单
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfoDetail infoDetail = new DeviceInfoDetail();
            infoDetail.ShowDialog();
        }

        /// <summary>
        /// Does nothing with no selection. Without permission it shows a notice naming the device's
        /// Charger and stops. Otherwise it asks for confirmation and then hands the device to the
        /// view model.
        /// </summary>
        private async void DeleteDevice()
        {
            if (SelectDevice != null)
            {
                #region 检查权限
                // Checks again here because btnDelete_Click reaches this method without going
                // through the context menu's visibility rule.
                if (!HasEditAuth())
                {
                    var settingsWeak = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                    {
                        AffirmativeButtonText = "确定",
                    };
                    await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                        this,
                        "温馨提示",
                        string.Format("您无法删除 “{0}” 的设备信息，请联系该设备的负责人 {1} 进行删除操作", SelectDevice.Name, SelectDevice.Charger),
                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                        settingsWeak);
                    return;
                }
                #endregion
                var settings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定",
                    NegativeButtonText = "取消",
                };
                var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                    this,
                    "温馨提示",
                    string.Format("您确认要删除设备 “{0}” 吗？", SelectDevice.Name),
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                    settings);

                // Only an explicit Negative result cancels; any other result goes on to delete.
                if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative)
                    return;

                vm.DeleteDevice(SelectDevice);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteDevice();
        }
        /// <summary>
        /// Follows the same steps as DeleteDevice, except that it opens a modal detail dialog
        /// instead of asking for confirmation.
        /// </summary>
        private async void EditDevice()
        {
            if (SelectDevice != null)
            {
                #region 检查权限
                if (!HasEditAuth())
                {
                    var settingsWeak = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                    {
                        AffirmativeButtonText = "确定",
                    };
                    await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                        this,
                        "温馨提示",
                        string.Format("您无法修改 “{0}” 的设备信息，请联系该设备的负责人 {1} 进行修改操作", SelectDevice.Name, SelectDevice.Charger),
                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                        settingsWeak);
                    return;
                }
                #endregion
                DeviceInfoDetail infoDetail = new DeviceInfoDetail();
                // Gives the dialog a Clone of the selected model instead of the list item itself.
                infoDetail.VM.Device = SelectDevice.Clone(typeof(DeviceModel)) as DeviceModel;
                infoDetail.ShowDialog();
            }
        }
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            EditDevice();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            searchParamterFlyout.IsOpen = true;
        }
        #endregion

        #region 业务处理方法
        /// <summary>
        /// Opens the detail dialog without setting a device, in the same way as btnAdd_Click.
        /// </summary>
        private void AddDevice()
        {
            DeviceInfoDetail infoDetail = new DeviceInfoDetail();
            infoDetail.ShowDialog();
        }

        private void ViewDevice()
        {
            // A double click with no selected device does nothing.
            if (SelectDevice != null)
                vm.ShowDetailDialog(SelectDevice);
        }
        private void SearchByFilter()
        {
        }
        #endregion

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the viewer only when a device is selected and its HasPic is true. Id is
            // nullable, so its Value is passed.
            if (SelectDevice == null || !SelectDevice.HasPic)
                return;
            PictureView picViewUI = new PictureView();
            // The viewer is opened without ShowDialog, so it does not block this window.
            picViewUI.Init(PictureType.Device, SelectDevice.Id.Value, false);
            picViewUI.Show();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes every Messenger registration held by this window, so neither handler runs
            // after the window has closed.
            Messenger.Default.Unregister(this);
        }
    }
}
