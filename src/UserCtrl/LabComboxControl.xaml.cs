/*
 * A lab picker that fills its combo box asynchronously from the lab web service once the control
 * has loaded, optionally puts DefaultModel first and preselects the lab whose Id equals SelectId.
 * DefaultModel and SelectId therefore only take effect if set before Loaded fires. SelectModel
 * never returns null: with no selection it returns a new model with Id -1.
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
    /// LabComboxControl.xaml 的交互逻辑
    /// </summary>
    public partial class LabComboxControl : UserControl
    {
        private LabInfoWebService labWebService = new LabInfoWebService();
        
        /// <summary>
        /// 默认显示
        /// </summary>
        public LabModel DefaultModel { get; set; }

        public LabComboxControl()
        {
            InitializeComponent();
        }

        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var labResult = await this.labWebService.LoadAllLab();
            // The combo is enabled and the progress bar hidden whether or not the load failed; on
            // error the list is simply not filled.
            cbLabInfo.IsHitTestVisible = true;
            this.progressBar.Visibility = Visibility.Collapsed;
            if (labResult.Error == null)
            {
                cbLabInfo.InitStyle(labResult.Data);
                if (DefaultModel != null)
                {
                    cbLabInfo.Items.Insert(0, DefaultModel);//first
                }
                // Reset after the insertion so that neither the default item nor the first lab is
                // picked automatically.
                cbLabInfo.SelectedIndex = -1;
                if (SelectId.HasValue)
                {
                    // The lab itself is selected, so a default item inserted at 0 does not shift it.
                    // Find returns null when SelectId is absent, which leaves nothing selected.
                    cbLabInfo.SelectedItem = labResult.Data.Find(lab => lab.Id == SelectId);
                }
                cbLabInfo.IsDropDownOpen = false;
            }
        }

        public LabModel SelectModel
        {
            get
            {
                var selectModel = cbLabInfo.SelectedItem as LabModel;

                if (selectModel == null)
                    selectModel = new LabModel() { Id = -1 };
                return selectModel;
            }
        }

        public int? SelectId { get; set; }
    }
}
