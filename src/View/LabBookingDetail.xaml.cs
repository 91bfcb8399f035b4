/*
 * Shows a lab booking either as an application form or as a read-only approval form, depending on
 * Status, which must be set before the window loads. MetroWindow_Loaded fills the type and status
 * lists, wires the two buttons for the chosen mode and finally hands the saved LabId to the lab
 * control. On each lab selection, the course list is refilled and the lab's approved booking dates
 * are loaded. On the first selection only, the saved date and sections are also restored. Choosing
 * a course filters experiments, and choosing a date rebuilds the section list without sections
 * already approved for that date. Save and Approve copy control values into VM.LabBooking and call
 * VM.AddOrUpdate, while error dialogs and closing arrive as messenger messages.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// LabBookingDetail.xaml 的交互逻辑
    /// </summary>
    public partial class LabBookingDetail : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Read only in MetroWindow_Loaded; any value other than Apply or Approve leaves both
        /// buttons without click handlers.
        /// </summary>
        public DetailViewStatus Status { get; set; }

        public LabBookingDetailViewModel VM { get; set; }

        /// <summary>
        /// Limits restoring the saved date and sections to the first lab selection, so later lab
        /// changes start from an empty date and section.
        /// </summary>
        private bool isFirst = true;

        /// <summary>
        /// Approved dates for the currently selected lab; each load replaces it rather than
        /// appending, and SetSectionDs filters it by the chosen date.
        /// </summary>
        public List<BookingDateModel> allAppoved = new List<BookingDateModel>();

        public LabBookingDetail()
        {
            InitializeComponent();
            this.InitDialogWindowStyle();
            // Registrations are keyed on this window instance and removed again in
            // MetroWindow_Closed.
            RegisterMessage();

            VM = new LabBookingDetailViewModel();
            this.DataContext = VM;

            // Hooks the inner combo box of the lab control, so every lab change runs
            // cbLabInfo_SelectionChanged.
            labComboxCtrl.cbLabInfo.SelectionChanged += cbLabInfo_SelectionChanged;
        }

        private async void cbLabInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var labInfo = labComboxCtrl.SelectModel;
            // An Id of -1 means no lab is chosen; in that case nothing is reset or loaded.
            if (labInfo.Id == -1)
                return;

            cbCourse.InitStyle(labInfo.CourseList);
            // The saved course name is applied once and then cleared. Setting SelectedItem runs
            // cbCourse_SelectionChanged, which restores the saved experiment in the same way.
            if (VM.LabBooking.CourseName != null)
            {
                cbCourse.SelectedItem = labInfo.CourseList.FirstOrDefault(i => i.CourseName == VM.LabBooking.CourseName);
                VM.LabBooking.CourseName = null;
            }

            // Section and date belong to the previous lab. With ItemsSource null,
            // cbSection_SelectionChanged and cbSection_DropDownClosed return early.
            cbSection.ItemsSource = null;
            cbSection.Text = "";
            txtCourseDate.SelectedDate = null;

            // Awaited before the restore below because SetSectionDs needs this lab's approved
            // dates.
            await LoadLabApprovedBookingDate(labInfo.Id.Value);

            if (isFirst)
            {
                if (!string.IsNullOrEmpty(VM.LabBooking.CourseTime))
                {
                    txtCourseDate.SelectedDate = Convert.ToDateTime(VM.LabBooking.CourseTime);
                }

                // Rebuilt explicitly so a section list exists even when no saved date was set.
                SetSectionDs();
                // Must follow SetSectionDs, which supplies the items to check and clears the text;
                // the text is therefore written afterwards.
                SetSelectSection();
                if (!string.IsNullOrEmpty(VM.LabBooking.Section))
                    cbSection.Text = "第" + VM.LabBooking.Section + "节";
                isFirst = false;
            }
        }

        private void cbCourse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 when the list is reset, and returning here avoids reading a null
            // course.
            if (cbCourse.SelectedIndex == -1)
                return;

            var labInfo = labComboxCtrl.SelectModel;
            var course = cbCourse.SelectedItem as LabCourseModel;

            List<LabExperimentModel> experiment = new List<LabExperimentModel>();

            // Keeps only the lab's experiments for the chosen course; for course 5, only
            // experiments with CourseId 5 remain.
            foreach (var item in labInfo.ExperimentList)
            {
                if (item.CourseId == course.CourseId)
                    experiment.Add(item);
            }

            cbExperiment.InitStyle(experiment);
            if (VM.LabBooking.Experiment != null)
            {
                cbExperiment.SelectedItem = experiment.FirstOrDefault(i => i.ExperimentName == VM.LabBooking.Experiment);
                VM.LabBooking.Experiment = null;
            }
        }

        private void RegisterMessage()
        {
            #region 错误消息
            // Error messages sent by the view model are shown as single-button dialogs over this
            // window.
            Messenger.Default.Register<LabBookingDetailErrorInfo>(this, async e =>
            {
                var setting = new MetroDialogSettings();
                setting.AffirmativeButtonText = "确定";

                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, setting);
            });
            #endregion

            #region 窗口关闭消息
            Messenger.Default.Register<CloseWindowMessage>(this, e =>
            {
                this.Close();
            });
            #endregion
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            cbType.ItemsSource = new LabBookingTypeList();
            // The stored Type is used directly as a list index, so type values must follow the
            // order of LabBookingTypeList.
            cbType.SelectedIndex = VM.LabBooking.Type;

            cbStatus.ItemsSource = new ApproveStateSelection();
            // Status always starts at index 0, the amber state with the suggestion box cleared and
            // disabled.
            cbStatus.SelectedIndex = 0;

            switch (Status)
            {
                case DetailViewStatus.Apply:
                    // Apply mode: details are editable, the approval area is hidden and the apply
                    // date defaults to today.
                    gridDetail.IsHitTestVisible = true;

                    this.Height = 500;
                    this.Title = "实验室预约申请";

                    btnLeft.Content = "确定";
                    btnRight.Content = "取消";

                    btnLeft.Click += (s, _) => Save();
                    gridRepairApprove.Visibility = Visibility.Collapsed;
                    btnRight.Click += (s, _) => this.Close();
                    gridBtn.Visibility = Visibility.Visible;

                    VM.LabBooking.ApplyDate = System.DateTime.Now.ToShortDateString();

                    break;

                case DetailViewStatus.Approve:
                    // Approve mode: IsHitTestVisible false blocks mouse input on the details, so
                    // they can be read but not clicked.
                    gridDetail.IsHitTestVisible = false;

                    this.Height = 620;
                    this.Title = "实验室预约审批";

                    // Styled here because cbStatus_SelectionChanged skips the initial selection
                    // made above.
                    ChangeApproveStatusCtrlStyle(cbStatus.SelectedIndex);

                    btnLeft.Content = "确定";
                    btnRight.Content = "取消";

                    btnLeft.Click += (s, _) => Approve();
                    btnRight.Click += (s, _) => this.Close();
                    gridBtn.Visibility = Visibility.Visible;
                    break;

                default:
                    break;
            }
            labComboxCtrl.SelectId = VM.LabBooking.LabId;
        }

        private void SetSelectSection()
        {
            if (string.IsNullOrEmpty(VM.LabBooking.Section))
                return;
            // Sections are stored as comma-joined indexes: "2,4" checks the items with Index 2 and
            // 4. Indexes no longer in the list, such as those removed as already approved, are
            // skipped.
            var selectSection = VM.LabBooking.Section.Split(',');

            foreach (var item in cbSection.Items)
            {
                var section = item as BookingSectionModel;
                if (selectSection.Contains(section.Index.ToString()))
                {
                    section.IsCheck = true;
                }
            }
        }

        private async void Save()
        {
            var setting = new MetroDialogSettings();
            setting.AffirmativeButtonText = "确定";

            // Checks run in order (lab, date, past date, sections), and the first failure shows a
            // dialog and returns without saving.
            VM.LabBooking.LabId = labComboxCtrl.SelectModel.Id.Value;
            if (VM.LabBooking.LabId == -1)
            {
                await this.ShowMessageAsync("温馨提示", "请选择预约实验室", MessageDialogStyle.Affirmative, setting);
                return;
            }

            if (txtCourseDate.SelectedDate == null)
            {
                await this.ShowMessageAsync("温馨提示", "请选择预约实验日期", MessageDialogStyle.Affirmative, setting);
                return;
            }
            else
            {
                if (txtCourseDate.SelectedDate.Value < System.DateTime.Now)
                {
                    await this.ShowMessageAsync("温馨提示", "您选择的预约实验日期为过去日期，请重新选择", MessageDialogStyle.Affirmative, setting);
                    return;
                }
            }
            VM.LabBooking.Section = GetSelectSection();
            if (string.IsNullOrEmpty(VM.LabBooking.Section))
            {
                await this.ShowMessageAsync("温馨提示", "请选择预约实验节次", MessageDialogStyle.Affirmative, setting);
                return;
            }

            VM.LabBooking.LabName = labComboxCtrl.SelectModel.Name;
            // Stored as a short date string; the lab handler later parses it back with
            // Convert.ToDateTime.
            VM.LabBooking.CourseTime = txtCourseDate.SelectedDate.Value.ToShortDateString();
            // Course and experiment are optional; when nothing is selected, the booking keeps
            // whatever value it already holds.
            if (cbExperiment.SelectedIndex != -1)
                VM.LabBooking.Experiment = (cbExperiment.SelectedItem as LabExperimentModel).ExperimentName;
            if (cbCourse.SelectedIndex != -1)
                VM.LabBooking.CourseName = (cbCourse.SelectedItem as LabCourseModel).CourseName;
            // Overrides the apply date set in MetroWindow_Loaded with the value of txtApplyDate.
            VM.LabBooking.ApplyDate = txtApplyDate.SelectedDate.Value.ToString();
            VM.AddOrUpdate();
        }

        private async void Approve()
        {
            var setting = new MetroDialogSettings();
            setting.AffirmativeButtonText = "确定";

            // ApproveStatus 0 means no decision was chosen; nothing is written until the user
            // confirms.
            if (VM.LabBooking.ApproveStatus == 0)
            {
                await this.ShowMessageAsync("温馨提示", "请选择审批状态", MessageDialogStyle.Affirmative, setting);
                return;
            }
            else
            {
                var confirmSetting = new MetroDialogSettings();
                confirmSetting.AffirmativeButtonText = "确定";
                confirmSetting.NegativeButtonText = "取消";
                // The confirmation text is built from the booking's stored fields, including the
                // status text from ConvertHelper, not from the current controls.
                var result = await this.ShowMessageAsync("温馨提示", string.Format("您确认 {0} {1} 对实验室 “{2}” 于 “{3} 第{4}节” 的预约申请吗？（审批完成无法修改）",
                    Norsavo.LabManageSystem.UI.Common.ConvertHelper.ApproveStatusConverter(VM.LabBooking.ApproveStatus), VM.LabBooking.Applicant,
                VM.LabBooking.LabName, Convert.ToDateTime(VM.LabBooking.CourseTime).ToShortDateString(), VM.LabBooking.Section),
                    MessageDialogStyle.AffirmativeAndNegative, confirmSetting);

                if (result == MessageDialogResult.Affirmative)
                {
                    // After confirmation, control values are copied back as in Save, but Save's
                    // checks are not repeated here.
                    VM.LabBooking.LabId = labComboxCtrl.SelectModel.Id.Value;
                    VM.LabBooking.LabName = labComboxCtrl.SelectModel.Name;
                    if (cbCourse.SelectedIndex != -1)
                        VM.LabBooking.CourseName = (cbCourse.SelectedItem as LabCourseModel).CourseName;
                    if (cbExperiment.SelectedIndex != -1)
                        VM.LabBooking.Experiment = (cbExperiment.SelectedItem as LabExperimentModel).ExperimentName;
                    VM.LabBooking.Section = GetSelectSection();
                    VM.LabBooking.CourseTime = txtCourseDate.SelectedDate.Value.ToShortDateString();
                    VM.AddOrUpdate();
                }
            }
        }

        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //只有两次下拉列表的选择不一样的时候，才会回Refersh相应的下拉列表；
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
            {
                ChangeApproveStatusCtrlStyle(cbStatus.SelectedIndex);
            }
        }

        /// <summary>
        /// status is the status index. 0 clears and disables the comment box, 1 is green and 2 is
        /// red, and both of those enable it. Other values change nothing.
        /// </summary>
        private void ChangeApproveStatusCtrlStyle(int status)
        {
            switch (status)
            {
                case 0:
                    cbStatus.Background = new System.Windows.Media.SolidColorBrush()
                        { Color = System.Windows.Media.Color.FromArgb(255, 255, 183, 0) };
                    txtApproveSuggestion.Text = "";
                    txtApproveSuggestion.IsEnabled = false;
                    break;

                case 1:
                    cbStatus.Background = new System.Windows.Media.SolidColorBrush()
                    { Color = System.Windows.Media.Color.FromArgb(255, 0, 166, 0) };
                    txtApproveSuggestion.IsEnabled = true;
                    break;

                case 2:
                    cbStatus.Background = new System.Windows.Media.SolidColorBrush()
                    { Color = System.Windows.Media.Color.FromArgb(255, 255, 0, 0) };
                    txtApproveSuggestion.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }

        private async System.Threading.Tasks.Task LoadLabApprovedBookingDate(int labId)
        {
            // The selection check below guards against a lab change that happens while this load
            // is awaited; a null result becomes an empty list.
            var approved = await VM.LoadApproveBookingDate(labId.ToString());
            // A load for a lab that is no longer selected finishes too late to count.
            if (labComboxCtrl.SelectModel.Id == labId)
                allAppoved = approved ?? new List<BookingDateModel>();
        }

        private void txtCourseDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSectionDs();
        }

        private void SetSectionDs()
        {
            // Each CourseDate string is parsed and compared with the picked date. With no date
            // picked, nothing matches and every section stays available.
            var approvedSection = allAppoved.FindAll(i => (Convert.ToDateTime(i.CourseDate)) == txtCourseDate.SelectedDate);

            BookingSectionList list = new BookingSectionList();

            //清空已经预约的节次。
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Walks backwards so a removal does not shift items still to be visited; an
                // approved section "2" removes the item with Index 2.
                if (approvedSection.Find(section => section.CourseSection == list[i].Index.ToString()) != null)
                {
                    list.Remove(list[i]);
                }
            }

            // A fresh list each time, so all check marks and the section text are reset when the
            // date changes.
            cbSection.ItemsSource = list;
            cbSection.Text = "";
        }

        private void cbSection_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key as handled, so the section text comes only from check marks and
            // never from typing.
            e.Handled = true;
        }

        private void cbSection_DropDownClosed(object sender, EventArgs e)
        {
            if (cbSection.ItemsSource == null)
                return;

            var s = GetSelectSection();
            if (s != null)
                cbSection.Text = "第" + s + "节";
        }

        private string GetSelectSection()
        {
            // With sections 1 and 3 checked, this builds "1,3," and returns "1,3"; with none
            // checked it returns null, which Save reports as missing.
            StringBuilder sb = new StringBuilder();
            foreach (var item in cbSection.ItemsSource)
            {
                var section = item as BookingSectionModel;
                if (section.IsCheck)
                {
                    sb.Append(section.Index);
                    sb.Append(",");
                }
            }
            if (sb.ToString().Length > 0)
                return sb.ToString().Substring(0, sb.ToString().Length - 1);

            return null;
        }

        private void cbSection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the list on a lab change also changes the selection.
            if (cbSection.ItemsSource == null)
                return;

            // When nothing is checked, the selection is cleared instead of showing stale text.
            var s = GetSelectSection();
            if (s != null)
                cbSection.Text = "第" + s + "节";
            else
                cbSection.SelectedIndex = -1;
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes both registrations made in RegisterMessage for this window.
            Messenger.Default.Unregister(this);
        }
    }
}
