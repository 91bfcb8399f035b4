/*
 * Fetches a device's pictures through the device web service inside a busy-work wrapper and, on
 * failure, broadcasts the error over the MVVM Light messenger; a successful result is not stored.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.View;
using System;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class PicViewModel : BaseViewModel
    {
        private DeviceWebService deviceWebService = new DeviceWebService();
        private LabInfoWebService labInfoWebService;

        public async System.Threading.Tasks.Task LoadDevicePic(int deviceId, bool isFromList = false)
        {
            var result = await DoBusyWork(async () => await deviceWebService.LoadDevicePic(deviceId));
            if (result.Error != null)
            {
                // Callers from a list get the raw error object, others get it wrapped in
                // DeviceDetailErrorInfo, so each view's listener receives a distinct message type.
                if (isFromList)
                {
                    Messenger.Default.Send(result.Error);
                }
                else
                {
                    Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
                }
                return;
            }
            
        }
    }
}
