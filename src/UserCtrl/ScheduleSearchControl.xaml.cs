/*
 * Search panel for schedules. It passes the chosen user id, school-year index and term index to
 * Search, then closes itself through CloseCtrlAction.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// ScheduleSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleSearchControl : UserControl
    {
        public Action<int, int, int> Search;
        public Action CloseCtrlAction;
        public ScheduleSearchControl()
        {
            InitializeComponent();
            userCbCtrl.Load(UserTypeEnum.LabTeacher, "请选择填表人");

            cbSchoolYear.InitStyle(new SchoolYearList());
            cbTerm.InitStyle(new TermList());


        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The year and term are passed as combo-box positions, not values. A user left empty
            // arrives as -1 from SelectUser.
            Search(userCbCtrl.SelectUser.Id, cbSchoolYear.SelectedIndex, cbTerm.SelectedIndex);
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            cbSchoolYear.SetEmptyValue();
            cbTerm.SetEmptyValue();
            userCbCtrl.cbUser.SetEmptyValue();
        }
    }
}
