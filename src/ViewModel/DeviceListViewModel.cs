/*
 * Keeps the device collection a view binds to and fills it from one of two sources: a "device"
 * table read through CloudantHelper, or a filtered query through DeviceWebService. The loads and
 * the delete each run inside DoBusyWork and then change the existing collection rather than
 * assigning a new one. Errors returned by the web service are sent as ErrorInfo through the MVVM
 * Light messenger, and the list is left unchanged.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceListViewModel : BaseViewModel
    {
        private ObservableCollection<DeviceModel> deviceList;

        public ObservableCollection<DeviceModel> DeviceList
        {
            get { return deviceList; }
            set { SetProperty(ref deviceList, value); }
        }

        private DeviceWebService webService = new DeviceWebService();

        public DeviceListViewModel()
        {
            DeviceList = new ObservableCollection<DeviceModel>();
        }

        public async Task LoadAllDevice()
        {
            DeviceListModel list = await DoBusyWork(async () =>
            {
                // The synchronous table read runs on a separate task so the awaiting caller is not
                // blocked while it completes.
                return await Task.Factory.StartNew(() =>
                {
                    return CloudantHelper.ReadTable<DeviceListModel>("device");
                });
            });

            // Clearing and refilling the same ObservableCollection raises CollectionChanged, so
            // bound views update without a DeviceList property change.
            DeviceList.Clear();

            foreach (var item in list.Data)
            {
                DeviceList.Add(item);
            }
        }

        public async void LoadDeviceByFilter(int chargerId, string year, string place, string lowUnitPrice,
            string heightUnitPrice)
        {
            ResponseResult<List<DeviceModel>> result = await DoBusyWork(() =>
            {
                return webService.LoadDeviceByFilter(chargerId, year, place, lowUnitPrice, heightUnitPrice);
            });

            if (result.Error != null)
            {
                Messenger.Default.Send<ErrorInfo>(result.Error);
                return;
            }

            DeviceList.Clear();

            foreach (var item in result.Data)
            {
                DeviceList.Add(item);
            }
        }

        public async void DeleteDevice(DeviceModel model)
        {
            ResponseResult response = await DoBusyWork(() =>
            {
                // Id must have a value here, because Nullable.Value throws
                // InvalidOperationException when it is null.
                return webService.DeleteDevice(model.Id.Value);
            });

            if (response.Error != null)
            {
                Messenger.Default.Send<ErrorInfo>(response.Error);
                return;
            }

            // The item is removed locally only after the service reports no error.
            DeviceList.Remove(model);
        }

        public void AddNewDevice(DeviceModel Device)
        {
            // When the list is empty the new device is not added.
            if (DeviceList.Count > 0)
            {
                DeviceList.Add(Device);
            }
        }

        internal void ShowDetailDialog(DeviceModel deviceModel)
        {
            // Opens a modal, read-only detail dialog for the given device, and ShowDialog does not
            // return until it closes.
            new DeviceInfoDetail(){VM={Device=deviceModel},IsReadOnly=true}.ShowDialog();
        }
    }
}
