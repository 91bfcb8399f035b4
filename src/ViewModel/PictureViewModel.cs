/*
 * Holds the picture lists for a device or a lab and fills them from the matching web service, with
 * each load running inside the base class's busy-work wrapper. A failed load sends a
 * PicViewErrorInfo through the MVVM Light messenger and leaves the current list untouched, while a
 * successful load replaces the whole list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class PictureViewModel : BaseViewModel
    {
        public List<DevicePicModel> DevicePicList { get; set; }
        public List<LabPicModel> LabPicList { get; set; }
        private readonly DeviceWebService deviceWebService = new DeviceWebService();
        
        private readonly LabInfoWebService labWebService = new LabInfoWebService();
        
        /// <summary>
        /// Both lists start empty so readers never see null before a load finishes.
        /// </summary>
        public PictureViewModel()
        {
            DevicePicList = new List<DevicePicModel>();
            LabPicList = new List<LabPicModel>();
        }
        public async Task LoadDevicePic(int deviceId)
        {
            var result = await DoBusyWork(async () => await deviceWebService.LoadDevicePic(deviceId));
            if (result.Error != null)
            {
                // The device error message is queued on the current thread's dispatcher instead of
                // being sent at once, unlike the lab path below.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    Messenger.Default.Send(new PicViewErrorInfo(result.Error));
                }));
                return;
            }
            DevicePicList = result.Data;
        }

        public async Task LoadLabPic(int labId)
        {
            var result = await DoBusyWork(async () => await labWebService.LoadLabPic(labId));
            if (result.Error != null)
            {
                Messenger.Default.Send(new PicViewErrorInfo(result.Error));
                return;
            }
            LabPicList = result.Data;
        }


    }
}
