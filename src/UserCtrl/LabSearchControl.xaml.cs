/*
 * Passes the course and experiment combo-box texts to the host's Search delegate and then calls
 * CloseCtrlAction; both delegates must be set before the search button is clicked.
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
    /// LabSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class LabSearchControl : UserControl
    {
        public Action<string, string> Search;
        public Action CloseCtrlAction;
        
        public LabSearchControl()
        {
            InitializeComponent();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Text is passed rather than SelectedItem, so the host gets whatever string each combo
            // box currently shows.
            Search(this.cbCourse.Text, this.cbExperiment.Text);
            CloseCtrlAction();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
           this.cbCourse.SetEmptyValue();
           this.cbExperiment.SetEmptyValue();
        }
    }
}
