/*
 * Gathers lab-booking search filters (a lab, a course, an experiment and an approval-state index),
 * hands them to the host's Search delegate and then calls CloseCtrlAction. The lab picker is shown
 * only to admins, who also get a placeholder item with Id -1 as its first entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Common;


namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// LabBookingSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class LabBookingSearchControl : UserControl
    {
        public Action<int, string, string, int> Search;
        public Action CloseCtrlAction;

        public LabBookingSearchControl()
        {
            InitializeComponent();

            if (Cache.CurrentUserAuthority.IsAdmin)
            {
                this.spByLab.Visibility = Visibility.Visible;
                // This must be set here, before the picker's Loaded handler runs, because that
                // handler is what inserts DefaultModel at index 0.
                this.labCb.DefaultModel = new LabModel() { Id = -1, Name = "请选择预约实验室" };
            }

            cbStatus.InitStyle(new ApproveStateSelection());
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, SelectModel supplies a model whose Id is -1, and that -1 is
            // what Search receives; choosing the admin placeholder also gives -1.
            Search(labCb.SelectModel.Id.Value, txtCourse.Text, txtExperiment.Text, cbStatus.SelectedIndex);
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtCourse.Text = "";
            this.txtExperiment.Text = "";
            this.cbStatus.SetEmptyValue();
            this.labCb.cbLabInfo.SetEmptyValue();
        }

        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
