/*
 * Top toolbar whose buttons only forward to actions that the host window assigns.
 */
using Norsavo.LabManageSystem.UI.View;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// TopFuncAppBarControl.xaml 的交互逻辑
    /// </summary>
    public partial class TopFuncAppBarControl : UserControl
    {
        public Action AddAction;
        public Action EditAction;
        public Action DeleteAction;
        public Action CloseAction;
        public Action SearchAction;
        public Action ExportAction;
        public TopFuncAppBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new MainWindow is shown before CloseAction runs, so the host can close its own window
        /// without leaving the application with none open.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var window = new MainWindow();
            window.Show();
            CloseAction();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddAction();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteAction();
        }

        /// <summary>
        /// EditAction is the only optional action. The others are called directly, so the host has
        /// to set them.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (EditAction != null)
            {
                EditAction();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchAction();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            ExportAction();
        }
    }
}
