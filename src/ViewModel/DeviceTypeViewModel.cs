/*
 * Fetches device types from the web service and stores them in the shared Cache.DeviceTypeList for
 * other code to read. On failure the cache keeps its previous value and the error is broadcast as
 * an ErrorInfo message instead.
 */
using System;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.Common;
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Model;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceTypeViewModel
    {
        DeviceWebService deviceWebService = new DeviceWebService();

        public async Task LoadDeviceType()
        {
            var responseResult = await deviceWebService.LoadDeviceType();

            if(responseResult.Error == null)
            {
                Cache.DeviceTypeList = responseResult.Data;
                return;
            }
            Messenger.Default.Send<ErrorInfo>(responseResult.Error);
        }
    }
}
