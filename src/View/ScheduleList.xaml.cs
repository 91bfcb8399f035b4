/*
 * Lists lab schedules in a maximized window, with add, edit, delete, search and export on the top
 * bar. Admins load every schedule, other users only those tied to their own user Id. Editing opens
 * ScheduleDetail on a clone, and a saved schedule comes back as a ScheduleModel message that
 * replaces its row or is added at the top. The right-click menu opens the schedule file or the
 * task file of the row under the pointer through the view model. Handlers registered in the
 * constructor are removed when the window closes.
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
    /// ScheduleList.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleList : MetroWindow
    {
        private ScheduleListViewModel vm = new ScheduleListViewModel();

        /// <summary>
        /// null when no row is selected.
        /// </summary>
        public ScheduleModel CurrentModel
        {
            get { return dgTable.SelectedItem as ScheduleModel; }
        }

        public ScheduleList()
        {
            InitializeComponent();
            this.DataContext = vm;
            this.InitFullSreenWindowStyle();
            InitTopAppBar();
            RegisterMessage();
            // The search control runs the view model's filter load; its close action only hides
            // the flyout.
            scheduleSearchCtrl.Search = vm.LoadByFilter;
            scheduleSearchCtrl.CloseCtrlAction = () => { searchParamterFlyout.IsOpen = false; };
        }

        private void InitTopAppBar()
        {
            topAppBar.tbTitle.Text = "实验课表管理";
            topAppBar.AddAction = () => new ScheduleDetail().ShowDialog();
            topAppBar.EditAction = Edit;
            topAppBar.DeleteAction = Delete;
            topAppBar.SearchAction = () => { searchParamterFlyout.IsOpen = true; };
            // Export is shown only on this list, so its button is made visible before the action
            // is wired.
            topAppBar.btnExport.Visibility = Visibility.Visible;
            topAppBar.ExportAction = Export;
            topAppBar.CloseAction = this.Close;
        }

        private void RegisterMessage()
        {
            // Error messages from the view model are shown as a one-button dialog.
            Messenger.Default.Register<ErrorInfo>(this, async e =>
            {
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            // A saved schedule replaces its row, or comes in as a new first row.
            Messenger.Default.Register<ScheduleModel>(this, e =>
            {
                // Matching is by Id; the removed row is replaced by the message's instance, not
                // updated in place.
                var exist = vm.ScheduleList.FirstOrDefault(i => i.Id == e.Id);
                if (exist != null)
                {
                    vm.ScheduleList.Remove(exist);
                }
                vm.ScheduleList.Insert(0, e);
            });
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Admins see every schedule; any other user gets only the schedules loaded for their
            // own Id.
            if (Cache.CurrentUserAuthority.IsAdmin)
            {
                vm.Load();
            }
            else
            {
                vm.LoadByTeacher(Cache.CurrentUser.Id);
            }
        }

        private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The row under the pointer is selected first; over empty space the menu is removed
            // and none shows.
            var model = CtrlHelper.GetElementFromPoint(dgTable, e.GetPosition(dgTable)) as ScheduleModel;
            dgTable.SelectedItem = model;
            if (model == null)
            {
                dgTable.ContextMenu = null;
                return;
            }
            CtrlHelper.CreateContextMenu(dgTable, new List<ContextMenuModel>
            {
                new ContextMenuModel { Header = "教学课表", ClickAction = () => vm.OpenScheduleFile(model) },
                new ContextMenuModel { Header = "教学任务书", ClickAction = () => vm.OpenTaskFile(model) }
            });
        }

        /// <summary>
        /// The detail works on a clone; the list changes only through the saved-schedule message.
        /// </summary>
        private void Edit()
        {
            if (CurrentModel == null)
            {
                return;
            }
            // Setting Vm.Schedule before ShowDialog makes the detail open on the existing schedule
            // rather than a new one.
            var detail = new ScheduleDetail();
            detail.Vm.Schedule = CurrentModel.Clone(typeof(ScheduleModel)) as ScheduleModel;
            detail.ShowDialog();
        }

        private async void Delete()
        {
            if (CurrentModel == null)
            {
                return;
            }
            // The prompt names the creator and lab of the selected schedule; only the affirmative
            // answer deletes.
            var result = await this.ShowMessageAsync("温馨提示", string.Format("您确认要删除 {0} 填写的实验室 “{1}” 的课表吗？", CurrentModel.CreateUserName, CurrentModel.LabName),
                MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings { AffirmativeButtonText = "确定", NegativeButtonText = "取消" });
            if (result == MessageDialogResult.Affirmative)
            {
                vm.DeleteSchedule(CurrentModel);
            }
        }

        private async void Export()
        {
            // A WinForms folder picker used from WPF; the using block disposes it after the export
            // finishes.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = "请选择导出文件夹" })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Nothing is exported when the user cancels the picker.
                    await vm.ExportFile(dialog.SelectedPath);
                }
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes every message handler this window registered.
            Messenger.Default.Unregister(this);
        }
    }
}
