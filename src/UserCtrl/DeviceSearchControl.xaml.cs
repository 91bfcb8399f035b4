/*
 * Collects device search filters (a responsible lab teacher, a year, a place and a price bracket),
 * passes them to the host's Search delegate and then calls CloseCtrlAction. The price combo's
 * index is turned into string bounds here, so the host receives min and max text rather than the
 * index. The user picker is loaded with lab teachers and a prompt text in the constructor.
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
    /// DeviceSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSearchControl : UserControl
    {
        public Action<int, string, string, string, string> Search;
        public Action CloseCtrlAction;


        public DeviceSearchControl()
        {
            InitializeComponent();

            cbPrice.InitStyle(new DeivcePriceList());

            this.userCbCtrl.Load(UserTypeEnum.LabTeacher, "请选择设备负责人");
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            #region Price
            string minValue = null;
            string maxValue = null;
            // Index 0 maps to 0–10000, 1 to 10000–500000 and 2 to a 500000 minimum with no upper
            // bound. Any other index, including -1 for no selection, leaves both bounds null.
            switch (cbPrice.SelectedIndex)
            {
                case 0:
                    minValue = "0";
                    maxValue = "10000";
                    break;
                case 1:
                    minValue = "10000";
                    maxValue = "500000";
                    break;
                case 2:
                    minValue = "500000";
                    break;
            }
            #endregion
            var user = this.userCbCtrl.SelectUser;

            Search.Invoke(user.Id, txtYear.Text, txtPlace.Text, minValue, maxValue);
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtYear.Text = null;
            this.txtPlace.Text = null;
            this.cbPrice.SetEmptyValue();
            this.userCbCtrl.cbUser.Text = null;
            this.userCbCtrl.cbUser.IsDropDownOpen = false;
        }
    }
}
