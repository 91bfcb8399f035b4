/*
 * Shows lab bookings in a grid and adapts its buttons, context menu and selection mode to the
 * current user's roles read from Cache.CurrentUserAuthority. Loading, filtering and deleting are
 * passed to LabBookingListViewModel, while adding, editing and approving open a LabBookingDetail
 * dialog. Booking models arriving through the Messenger are merged into the view model's list, and
 * ErrorInfo messages are shown as dialogs. A right-click selects the row under the pointer before
 * the menu is built, because menu visibility depends on the selected booking. Export writes the
 * grid's rows to an .xls file with NPOI.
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
using System.Windows.Controls;
using System.Windows.Input;
using Norsavo.LabManageSystem.UI.UserCtrl;

namespace Norsavo.LabManageSystem.UI.View {
	/// <summary>
	/// LabBookingList.xaml 的交互逻辑
	/// </summary>
	public partial class LabBookingList : MetroWindow {
		#region 属性
		/// <summary>
		/// 当前选择的数据
		/// </summary>
		public LabBookingModel CurrentModel {
			get {
				if(this.dgTable.SelectedItem == null) {
					return null;
				}

				// The "as" cast also yields null when the selected item is not a LabBookingModel,
				// so callers only need one null check.
				return this.dgTable.SelectedItem as LabBookingModel;
			}
		}
		/// <summary>
		/// 数据集合
		/// </summary>
		private LabBookingListViewModel vm = new LabBookingListViewModel();
		/// <summary>
		/// 删除菜单项
		/// </summary>
		private ContextMenuModel _deleteMenuItem;
		/// <summary>
		/// 编辑菜单项
		/// </summary>
		private ContextMenuModel _editMenuItem;
		/// <summary>
		/// 添加菜单项
		/// </summary>
		private ContextMenuModel _addMenuItem;
		/// <summary>
		/// 审批菜单项
		/// </summary>
		private ContextMenuModel _approveMenuItem;
		#endregion

		/// <summary>
		/// 构造器
		/// </summary>
		public LabBookingList() {
			InitializeComponent();

			// The DataContext is set before the window loads, so bindings resolve to the view
			// model that MetroWindow_Loaded fills.
			this.DataContext = this.vm;

			this.InitFullSreenWindowStyle();

			this.InitTopAppBar();

			// These registrations are paired with Messenger.Default.Unregister in
			// MetroWindow_Closed.
			this.RegisterMessage();

			//绑定检索事件
			this.searchCtrl.Search = this.vm.LoadLabBookingByFilter;
			// The search control can close its own flyout, which the top bar's SearchAction opens.
			this.searchCtrl.CloseCtrlAction = () => {
				this.searchParamterFlyout.IsOpen = false;
			};
		}

		/// <summary>
		/// 初始化顶部应用栏
		/// </summary>
		private void InitTopAppBar() {
			this.topAppBar.tbTitle.Text = "实验室预约管理";
			// Only students and teachers can create bookings.
			this.topAppBar.btnAdd.Visibility = 
				Cache.CurrentUserAuthority.IsStudent || Cache.CurrentUserAuthority.IsTeacher ?
				Visibility.Visible
				: Visibility.Collapsed;
			this.topAppBar.AddAction = () => { this.Add(); };
			this.topAppBar.DeleteAction = () => {
				this.Delete();
			};
			this.topAppBar.btnEdit.Visibility = Cache.CurrentUserAuthority.IsTeacher || Cache.CurrentUserAuthority.IsStudent || Cache.CurrentUserAuthority.IsLabTeacher ? Visibility.Visible : Visibility.Collapsed;
			// Lab teachers are checked first, so a user who is both a lab teacher and a student or
			// teacher gets Approve on this button. A user with none of the three roles gets a
			// collapsed button and no EditAction.
			if(Cache.CurrentUserAuthority.IsLabTeacher) {
				this.topAppBar.EditAction = () => { this.Approve(); };
				this.topAppBar.btnEdit.ToolTip = "审批";
			}
			else if(Cache.CurrentUserAuthority.IsStudent || Cache.CurrentUserAuthority.IsTeacher) {
				this.topAppBar.EditAction = () => { this.Edit(); };
				this.topAppBar.btnEdit.ToolTip = "修改";
			}
			this.topAppBar.SearchAction = () => {
				this.searchParamterFlyout.IsOpen = true;
			};
			this.topAppBar.CloseAction = () => { this.Close(); };
			// Export errors, such as a locked target file, are reported in a message box instead
			// of escaping the handler.
			this.topAppBar.ExportAction = () => {
				try {
					this.ExportToExcel();
				}
				catch(Exception e) {
					MessageBox.Show(e.Message);
				}
			};

			// 如果是管理员，开启多选
			if(Cache.CurrentUserAuthority.IsAdmin) {
				// Only admins get multi-select, which matches Delete sending admins to
				// DeleteMulti.
				this.dgTable.SelectionMode = DataGridSelectionMode.Extended;
			}
			else {
				this.dgTable.SelectionMode = DataGridSelectionMode.Single;
			}
			// 如果是管理员或实验室负责人，开启导出
			if(Cache.CurrentUserAuthority.IsAdmin || Cache.CurrentUserAuthority.IsLabTeacher) {
				this.topAppBar.btnExport.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// 注册通信
		/// </summary>
		private void RegisterMessage() {
			Messenger.Default.Register<ErrorInfo>(this, async (e) => {
				await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail,  settings: new MetroDialogSettings() { AffirmativeButtonText = "确定"});
			});
			// This is an upsert by Id. If a booking with Id 5 is already listed, the old entry is
			// removed and the received one is inserted at index 0. An unknown Id is simply
			// inserted at the top.
			Messenger.Default.Register<LabBookingModel>(this, (e) => {
				var temp = this.vm.LabBookingList.FirstOrDefault((i) => { return i.Id == e.Id; });
				if(temp != null) {
					this.vm.LabBookingList.Remove(temp);
				}
				this.vm.LabBookingList.Insert(0, e);
			});
		}

		/// <summary>
		/// 初始加载数据
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MetroWindow_Loaded(object sender, RoutedEventArgs e) {
			// The initial load shows the current user's bookings, and the search flyout can later
			// replace them through LoadLabBookingByFilter.
			this.vm.LoadLabBookingByCurrentUser();
		}


		#region left button down
		private void dgTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// A click on empty grid space clears the selection, so no stale row stays selected.
			var temp = CtrlHelper.GetElementFromPoint(sender as ItemsControl, e.GetPosition(sender as ItemsControl));
			if(temp == null) {
				this.dgTable.SelectedIndex = -1;
			}
		}
		#endregion

		#region 右键点击处理事件
		private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
			var temp = CtrlHelper.GetElementFromPoint(sender as ItemsControl, e.GetPosition(sender as ItemsControl));
			if(temp != null && temp is LabBookingModel) {
				// The row is found by comparing Ids rather than references, and is then selected
				// so CurrentModel points at the clicked booking.
				for(int i = 0; i < this.dgTable.Items.Count; i++) {
					if((this.dgTable.Items[i] as LabBookingModel).Id == (temp as LabBookingModel).Id) {
						this.dgTable.SelectedIndex = i;
						break;
					}
				}
				// 构建菜单项: after the selection, so their visibility follows the clicked row
				this.CreateContextMenuItems();
				this.CreateEditContextMenu();
			}
			else {
				// Right-clicking empty space clears the selection, so the menu offers only "新建".
				this.dgTable.SelectedIndex = -1;
				this.CreateContextMenuItems();
				this.CreateAddContextMenu();
			}
		}

		/// <summary>
		/// 创建菜单项
		/// </summary>
		private void CreateContextMenuItems() {
			// 删除菜单
			_deleteMenuItem = new ContextMenuModel();
			_deleteMenuItem.Header = "删除";
			// Delete is shown for the applicant's own pending booking, and for any booking when
			// the user is an admin or lab teacher.
			_deleteMenuItem.IsVisiable = this.HasEditAuth() || Cache.CurrentUserAuthority.IsAdmin || Cache.CurrentUserAuthority.IsLabTeacher;
			_deleteMenuItem.ClickAction = () => {
				this.Delete();
			};

			// 编辑菜单
			_editMenuItem = new ContextMenuModel();
			_editMenuItem.Header = "修改";
			_editMenuItem.IsVisiable = this.HasEditAuth();
			_editMenuItem.ClickAction = () => {
				this.Edit();
			};

			// 添加菜单
			_addMenuItem = new ContextMenuModel();
			_addMenuItem.Header = "新建";
			_addMenuItem.IsVisiable = Cache.CurrentUserAuthority.IsStudent || Cache.CurrentUserAuthority.IsTeacher;
			_addMenuItem.ClickAction = () => {
				this.Add();
			};

			// 审批菜单
			_approveMenuItem = new ContextMenuModel();
			_approveMenuItem.Header = "审批";
			// Only lab teachers see Approve, and Approve itself rejects bookings whose status is
			// not 0.
			_approveMenuItem.IsVisiable = Cache.CurrentUserAuthority.IsLabTeacher;
			_approveMenuItem.ClickAction = () => {
				this.Approve();
			};
		}
		/// <summary>
		/// 是否有修改的权限(只有本人，并且未审批)
		/// </summary>
		/// <returns></returns>
		private bool HasEditAuth() {
			// For example, student "a" on a booking by "a" with ApproveStatus 0 gets true. The
			// same student gets false once the status is not 0, false on a booking by "b", and a
			// lab teacher always gets false.
			if(this.CurrentModel == null) {
				return false;
			}

			if(Cache.CurrentUserAuthority.IsStudent || Cache.CurrentUserAuthority.IsTeacher) {
				if(this.CurrentModel.Applicant == Cache.CurrentUser.UserName) {
					return this.CurrentModel.ApproveStatus == 0;
				}
			}
			return false;
		}
		/// <summary>
		/// 创建添加按钮的上下文菜单
		/// </summary>
		private void CreateAddContextMenu() {
			List<ContextMenuModel> menuItems = new List<ContextMenuModel>();
			menuItems.Add(_addMenuItem);

			// The menu is rebuilt from the current fields on every right-click, so it reflects the
			// latest selection and roles.
			CtrlHelper.CreateContextMenu(this.dgTable, menuItems);
		}
		/// <summary>
		/// 创建有数据的菜单项
		/// </summary>
		private void CreateEditContextMenu() {
			List<ContextMenuModel> menuItems = new List<ContextMenuModel>();
			// Item order is Approve, Edit, Delete, and each item's IsVisiable flag decides whether
			// it appears.
			menuItems.Add(_approveMenuItem);
			menuItems.Add(_editMenuItem);
			menuItems.Add(_deleteMenuItem);

			CtrlHelper.CreateContextMenu(this.dgTable, menuItems);
		}
		#endregion

		#region 操作

		private void Delete() {
			// Admins always take the multi-item path, even when only one row is selected.
			if(Cache.CurrentUserAuthority.IsAdmin) {
				this.DeleteMulti();
			}
			else {
				this.DeleteSingle();
			}
		}

		public async void DeleteSingle() {
			if(this.CurrentModel == null) {
				return;
			}

			// Lab teachers may delete any booking, including approved ones, while applicants may
			// delete only their own pending ones.
			if(this.HasEditAuth() || Cache.CurrentUserAuthority.IsLabTeacher) {
				var result = await this.ShowMessageAsync("温馨提示", string.Format("您确认要删除 {0} 对实验室 “{1}” 的预约申请吗？",
				this.CurrentModel.Applicant,
				this.CurrentModel.LabName), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings() { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
				if(result == MessageDialogResult.Negative) {
					return;
				}

				this.vm.DeleteLabBooking(this.CurrentModel);
			}
			else {
				await this.ShowMessageAsync("温馨提示",
					string.Format("您无法删除 {0} 对实验室 “{1}” 的预约申请，您不是申请人 或 该申请已被审批", this.CurrentModel.Applicant, this.CurrentModel.LabName),
					settings: new MetroDialogSettings() { AffirmativeButtonText = "确定" });
				return;
			}
		}

		public async void DeleteMulti() {
			// With nothing selected, it returns before any confirmation dialog is shown.
			if(this.dgTable.SelectedItems.Count == 0) {
				return;
			}

			var result = await this.ShowMessageAsync("温馨提示", "您确认要删除选择的实验室预约申请吗？",
				MessageDialogStyle.AffirmativeAndNegative, 
				new MetroDialogSettings() { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
			if(result == MessageDialogResult.Negative) {
				return;
			}

			List<LabBookingModel> models = new List<LabBookingModel>();
			foreach(var item in this.dgTable.SelectedItems) {
				models.Add(item as LabBookingModel);
			}

			this.vm.DeleteLabBookings(models);
		}

		private void Add() {
			// A new application opens in Apply mode without a booking, unlike ShowEditDetail,
			// which passes the selected one.
			var dlg = new LabBookingDetail() { Status = DetailViewStatus.Apply };
			dlg.ShowDialog();
		}

		private async void Approve() {
			if(this.CurrentModel == null) {
				return;
			}

			// Any status other than 0 counts as already processed, and ConvertHelper turns the
			// status into the text shown in the message.
			if(this.CurrentModel.ApproveStatus != 0) {
				await this.ShowMessageAsync("温馨提示", string.Format("您已 {0} {1} 对实验室 “{2}” 的预约审批，无法重复审批", 
					ConvertHelper.ApproveStatusConverter(this.CurrentModel.ApproveStatus), 
					this.CurrentModel.Applicant,
					this.CurrentModel.LabName), settings: new MetroDialogSettings() { AffirmativeButtonText = "确定" });
			}
			else {
				this.ShowEditDetail(DetailViewStatus.Approve);
			}
		}

		private async void Edit() {
			if(this.CurrentModel == null) {
				return;
			}

			// The same rule that governs the Edit menu item is checked again here, because the
			// top-bar button is always enabled for these roles.
			if(this.HasEditAuth()) {
				this.ShowEditDetail(DetailViewStatus.Apply);
			}
			else {
				await this.ShowMessageAsync("温馨提示", 
					string.Format("您无法修改对实验室 “{0}” 的预约申请，您不是申请人 或 该申请已被审批",
					this.CurrentModel.LabName),
					settings: new MetroDialogSettings() { AffirmativeButtonText = "确定" });
			}
		}

		private void ShowEditDetail(DetailViewStatus status) {
			// The dialog receives the result of Clone rather than the selected row object itself.
			var dlg = new LabBookingDetail() { Status = status , VM = { LabBooking = this.CurrentModel.Clone(typeof(LabBookingModel)) as LabBookingModel}};
			dlg.ShowDialog();
		}
		#endregion

		/// <summary>
		/// 导出表格中的预约记录到Excel：一列对应表格的一列
		/// </summary>
		private void ExportToExcel() {
			// If the save dialog is cancelled, nothing is built or written.
			var dialog = new Microsoft.Win32.SaveFileDialog() { Filter = "Excel|*.xls", FileName = "实验室预约记录.xls" };
			if(dialog.ShowDialog() != true) {
				return;
			}
			var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
			var sheet = workbook.CreateSheet("实验室预约");
			// Row 0 holds the column headers, so data starts at row 1.
			var header = sheet.CreateRow(0);
			for(int i = 0; i < this.dgTable.Columns.Count; i++) {
				header.CreateCell(i).SetCellValue(Convert.ToString(this.dgTable.Columns[i].Header));
			}
			int rowIndex = 1;
			// OfType skips any grid item that is not a booking.
			foreach(var item in this.dgTable.Items.OfType<LabBookingModel>()) {
				var row = sheet.CreateRow(rowIndex++);
				for(int i = 0; i < this.dgTable.Columns.Count; i++) {
					// Each column's SortMemberPath is used as a property name. For example,
					// "LabName" yields the booking's LabName. A null path becomes "", GetProperty
					// then returns null, and the cell is left empty.
					var property = typeof(LabBookingModel).GetProperty(this.dgTable.Columns[i].SortMemberPath ?? "");
					row.CreateCell(i).SetCellValue(property == null ? "" : Convert.ToString(property.GetValue(item)));
				}
			}
			// File.Create overwrites any existing file at the chosen path.
			using(var stream = System.IO.File.Create(dialog.FileName)) {
				workbook.Write(stream);
			}
		}

		private void MetroWindow_Closed(object sender, EventArgs e) {
			// Removes every message registration made for this window, so a closed window stops
			// receiving bookings and errors.
			Messenger.Default.Unregister(this);
		}
	}
}
