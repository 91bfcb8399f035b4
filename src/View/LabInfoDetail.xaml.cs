/*
 * Dialog for adding or editing a lab, its courses and its pictures, bound to a LabDetailViewModel
 * whose Lab is set by the caller. On load it fills the course column, the teacher picker and the
 * picture list from that Lab, using its Id to tell a new lab from an existing one. Saving copies
 * the picked teacher and the picture list into the view model and calls AddOrUpdate. Error
 * messages of two kinds are shown as dialogs, and a CloseWindowMessage closes the window; all
 * handlers go when it closes.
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
using System.Windows.Data;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// LabInfoDetail.xaml 的交互逻辑
    /// </summary>
    public partial class LabInfoDetail : MetroWindow
    {
        public LabDetailViewModel VM { get; set; }

        public LabInfoDetail()
        {
            InitializeComponent();
            this.InitDialogWindowStyle();
            RegisterMessage();
            VM = new LabDetailViewModel();
            this.DataContext = VM;
        }

        private void RegisterMessage()
        {
            Messenger.Default.Register<LabDetailErrorInfo>(this, async e =>
            {
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            Messenger.Default.Register<PicViewErrorInfo>(this, async e =>
            {
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings { AffirmativeButtonText = "确定" });
            });
            // btnSave_Click itself leaves the window open; this message or the close button closes
            // it.
            Messenger.Default.Register<CloseWindowMessage>(this, e => this.Close());
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // VM.Lab is set by the caller before the window shows: a new lab, or a clone to edit.
            // Its own view of the courses, so the course grid's new-row placeholder is not offered here.
            colCourse.ItemsSource = new ListCollectionView(VM.Lab.CourseList);
            // An existing lab preselects its own teacher, a new one the current user; the picker
            // offers lab teachers.
            userCb.Load(VM.Lab.Id.HasValue ? VM.Lab.Teacher : Cache.CurrentUser.UserName, Convert.ToInt32(UserTypeEnum.LabTeacher));
            // A lab without an Id loads its pictures under id 0.
            picListCtrl.Load(PictureType.Lab, VM.Lab.Id ?? 0, true);
        }

        /// <summary>
        /// Each course row added in the grid gets a fresh GUID string as its CourseId.
        /// </summary>
        private void dgCourse_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            ((LabCourseModel)e.NewItem).CourseId = Guid.NewGuid().ToString();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Reads userCb.SelectUser, so a teacher must be picked before saving.
            VM.Lab.Teacher = userCb.SelectUser.UserName;
            VM.Lab.TeacherId = userCb.SelectUser.Id;
            // The picture list is taken from the picture control's own view model at save time.
            VM.LabPics = picListCtrl.VM.LabPicList;
            VM.AddOrUpdate();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            Messenger.Default.Unregister(this);
        }
    }
}
