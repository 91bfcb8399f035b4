/*
 * Window for adding or editing one schedule through ScheduleDetailViewModel. The constructor sets
 * the view model as DataContext, applies the dialog style, subscribes to error and close messages
 * and fills the academy, school year and term combo boxes. On load, the button captions depend on
 * whether the schedule already has an Id. Save copies the chosen lab into the schedule and calls
 * AddOrUpdate, unless no lab was picked.
 */
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;

namespace Norsavo.LabManageSystem.UI.View
{
    public partial class ScheduleDetail
    {
        private ScheduleDetailViewModel vm;

        public ScheduleDetailViewModel Vm
        {
            get { return vm; }
            set { vm = value; }
        }

        public ScheduleDetail()
        {
            InitializeComponent();
            Vm = new ScheduleDetailViewModel();
            this.DataContext = Vm;
            this.InitDialogWindowStyle();
            RegisterMessage();
            BindComboxData();
        }

        private void BindComboxData()
        {
            cbAcademy.InitStyle(new AcademyList());
            cbSchoolYear.InitStyle(new SchoolYearList());
            cbTerm.InitStyle(new TermList());
        }

        private void RegisterMessage()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<ScheduleDetailErrorInfo>(this, async e =>
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定"
                };
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, metroDialogSettings);
            });
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<CloseWindowMessage>(this, e => { this.Close(); });
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A schedule with an Id gets edit captions and one without an Id gets entry captions,
            // so Vm.Schedule must be set before the window loads.
            if (Vm.Schedule.Id.HasValue)
            {
                btnOpenScheduleExcel.Content = "修改教学课表";
                btnOpenTaskExcel.Content = "修改教学任务书";
            }
            else
            {
                btnOpenScheduleExcel.Content = "录入教学课表";
                btnOpenTaskExcel.Content = "录入教学任务书";
            }
            cbAcademy.IsDropDownOpen = false;
            cbSchoolYear.IsDropDownOpen = false;
            cbTerm.IsDropDownOpen = false;

            // Preselects the schedule's current lab in the lab picker.
            labComboxCtrl.SelectId = Vm.Schedule.LabId;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private async void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Id.Value throws if the selected model has no Id. The lab is written into the
            // schedule before the check, so a rejected save still leaves LabId at -1.
            Vm.Schedule.LabId = labComboxCtrl.SelectModel.Id.Value;
            Vm.Schedule.LabName = labComboxCtrl.SelectModel.Name;
            // -1 counts as no lab chosen: a selection with Id -1 shows a prompt and returns
            // without calling AddOrUpdate.
            if (Vm.Schedule.LabId == -1)
            {
                await this.ShowMessageAsync("温馨提示", "请选择实验室", MessageDialogStyle.Affirmative, new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定"
                });
                return;
            }
            Vm.AddOrUpdate();
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
        }

        private void btnOpenScheduleExcel_Click(object sender, RoutedEventArgs e)
        {
            Vm.OpenScheduleFile();
        }

        private void btnOpenTaskExcel_Click(object sender, RoutedEventArgs e)
        {
            Vm.OpenTaskFile();
        }
    }
}
