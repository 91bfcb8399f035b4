/*
 * Shows one device record for viewing, adding or editing, with a DeviceDetailViewModel as its data
 * context. The view model talks back through the MVVM Light messenger: error messages open a
 * dialog and a close message closes the window. These handlers are registered in the constructor
 * and removed when the window closes. On save, the input controls are copied onto VM.Device and
 * the picture list is copied from the picture control before the view model adds or updates the
 * record. Loaded reads IsReadOnly and VM.Device.Id, so both must be set before the window loads.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// DeviceInfoDetail.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceInfoDetail : MetroWindow
    {
        public DeviceDetailViewModel VM { get; set; }
        public bool IsReadOnly { get; set; }
        public DeviceInfoDetail()
        {
            InitializeComponent();
            CustomExtension.InitDialogWindowStyle(this);
            RegisterMessage();
            VM = new DeviceDetailViewModel();
            this.DataContext = VM;
        }

        private void RegisterMessage()
        {
            // These registrations carry no token, so the window reacts to any message of these
            // types while it is open.
            Messenger.Default.Register<DeviceDetailErrorInfo>(this, async e =>
            {
                var dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定",
                };

                await DialogManager.ShowMessageAsync(this, e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, dialogSettings);
            });

            Messenger.Default.Register<PicViewErrorInfo>(this, async e =>
            {
                var dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定",
                };

                await DialogManager.ShowMessageAsync(this, e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, dialogSettings);

            });

            Messenger.Default.Register<CloseWindowMessage>(this, e => { this.Close(); });
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The controls are copied first so that AddOrUpdateDeviceInfo sees the current input
            // and pictures.
            BindValue();
            VM.DevicePicList = picListCtrl.VM.DevicePicList;
            VM.AddOrUpdateDeviceInfo();
        }

        private void BindValue()
        {
            this.VM.Device.Name = txtDeviceName.Text;
            this.VM.Device.Count = Convert.ToInt32(txtCount.Value.Value);
            this.VM.Device.Experiment = txtExperiment.Text;
            this.VM.Device.Info = txtInfo.Text;
            this.VM.Device.PurchaseDate = txtPurchaseDate.SelectedDate.Value;
            this.VM.Device.ChargerId = userCb.SelectUser.Id;
            this.VM.Device.Charger = userCb.SelectUser.UserName;
            this.VM.Device.UnitPrice = txtUnitPrice.Value.Value;
            // The total is read back from its text box, so it holds whatever was typed there or
            // was last filled in by the calculate button.
            this.VM.Device.TotalPrice = Convert.ToDouble(txtTotalPrice.Text);
            this.VM.Device.Manufacturer = txtManufacturer.Text;
            this.VM.Device.Spec = txtSpec.Text;
            this.VM.Device.Place = txtPlace.Text;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCalc_Click(object sender, RoutedEventArgs e)
        {
            // Multiplies unit price by count, for example 12.5 and 4 give "50".
            txtTotalPrice.Text = (txtUnitPrice.Value.Value * txtCount.Value.Value).ToString();
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // An existing device preselects its stored charger, while a new device defaults to the
            // current user.
            if (VM.Device.Id.HasValue)
                this.userCb.Load(VM.Device.Charger, Convert.ToInt32(UserTypeEnum.LabTeacher));
            else
                this.userCb.Load(Cache.CurrentUser.UserName, Convert.ToInt32(UserTypeEnum.LabTeacher));

            // Hit testing on the charger box is only turned on here, for admins.
            if (Cache.CurrentUserAuthority.IsAdmin)
            {
                userCb.IsHitTestVisible = true;
            }

            // A new device has no pictures yet; pictures can be added unless the window is read-only.
            picListCtrl.Load(PictureType.Device, VM.Device.Id ?? 0, !IsReadOnly);



            // Read-only mode blocks input on the layout, hides the buttons and shrinks the window.
            if (IsReadOnly)
            {
                layout.IsHitTestVisible = false;
                this.gridButton.Visibility = Visibility.Collapsed;
                this.Height = 630;
                this.Title = "实验设备查看";
            }
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // This drops every registration made for this window, so its handlers stop running
            // after it closes.
            Messenger.Default.Unregister(this);
        }

    }
}
