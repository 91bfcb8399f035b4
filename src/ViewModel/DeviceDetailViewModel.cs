/*
 * Edits one device in a detail dialog and saves it through DeviceWebService: AddOrUpdateDeviceInfo
 * adds when Device.Id is null and updates otherwise. An add stores the id the server returns, then
 * uploads the pictures from DevicePicList in one request. An update sends the device, then
 * deletions and new pictures. Each server call runs through DoBusyWork, and results go out over
 * the MvvmLight default Messenger: a DeviceDetailErrorInfo on failure, or the Device plus a
 * CloseWindowMessage on success.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using WPF.SphinX.Utility.Helper;
using Norsavo.LabManageSystem.UI.Messages;
using System.ComponentModel.DataAnnotations;
using Norsavo.LabManageSystem.UI.WebServices;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceDetailViewModel:BaseViewModel
    {
        private DeviceWebService deviceWebService;
        public List<DeviceTypeModel> DeviceTypeList { get; set; }
        /// <summary>
        /// Starts empty. On an update, items flagged IsDeleted become deletions and items flagged
        /// IsNew become uploads; on an add, every item is uploaded.
        /// </summary>
        public List<DevicePicModel> DevicePicList { get; set; }

        private DeviceModel device;
        public DeviceModel Device
        {
            get { return device; }
            set { 
                SetProperty(ref device, value);
            }
        }

        private int deviceTypeIndex;

        public int DeviceTypeIndex
        {
            get { return deviceTypeIndex; }
            set { SetProperty(ref deviceTypeIndex, value); }
        }

        public DeviceDetailViewModel()
        {
            deviceWebService = new DeviceWebService();
            DevicePicList = new List<DevicePicModel>();
            // Id is not set here, so unless DeviceModel gives it a value, the first save takes the
            // add path. Count 1 and prices 0 start the form at one item with no cost.
            Device = new DeviceModel()
            {
                PurchaseDate = DateTime.Now,
                Count = 1,
                TotalPrice = 0,
                UnitPrice = 0
            };
        }

        public async void AddOrUpdateDeviceInfo()
        {
            // A null Id means the device has never been saved on the server.
            if (Device.Id == null)
                await AddDeviceInfo();
            else
                await UpdateDeviceInfo();
        }

        private async Task UpdateDeviceInfo()
        {
            // The device record is saved first, so pictures are touched only after that update
            // succeeds.
            ResponseResult result = await DoBusyWork(UpdateDeviceToServer);
            
            if (result.Error == null)
                UpdateDevicePic();
            else
                Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
        }

        private async Task AddDeviceInfo()
        {
            ResponseResult<int> result = await DoBusyWork(AddDeviceToServer);
            if (result.Error == null)
            {
                // The new id has to be stored before GenerateAddDevicePic runs, because that
                // method reads Device.Id.Value for every DTO.
                Device.Id = result.Data;
                // With no pictures there is nothing left to send, so the dialog closes at once and
                // listeners receive the saved Device.
                if (DevicePicList.Count == 0)
                {
                    Messenger.Default.Send(new CloseWindowMessage());
                    Messenger.Default.Send<DeviceModel>(Device);
                    return;
                }
                else
                {
                    // HasPic is set before the upload, so the Device sent on success already
                    // carries it.
                    Device.HasPic = true;
                    await AddDevicePic(GenerateAddDevicePic());
                }
            }
            else
                Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
        }

        private List<DevicePicDTO> GenerateAddDevicePic()
        {
            List<DevicePicDTO> picDTOs = new List<DevicePicDTO>();
            DevicePicDTO picDTO;
            foreach (var item in DevicePicList)
            {
                picDTO = new DevicePicDTO();
                // Every DTO gets the same device id. For example, three pictures on device 7 give
                // three DTOs with DeviceId 7 and their own PicId and bytes.
                picDTO.DeviceId = Device.Id.Value;
                picDTO.PicId = item.Id;
                picDTO.ImgBytes = item.ImgBytes;
                picDTOs.Add(picDTO);
            }
            return picDTOs;
        }

        private List<string> GenerateDeletePicIds()
        {
            List<string> picIds = new List<string>();
            foreach (var item in DevicePicList)
            {
                // Only the ids are needed for deletion. For pictures A (IsDeleted), B (IsNew) and
                // C (neither), this returns just A's id.
                if (item.IsDeleted)
                    picIds.Add(item.Id);
            }
            return picIds;
        }

        private List<DevicePicDTO> GenerateUpdateDevicePic()
        {
            List<DevicePicDTO> picDTOs = new List<DevicePicDTO>();
            DevicePicDTO picDTO;
            foreach (var item in DevicePicList)
            {
                //如果是新的图片，插入
                if (item.IsNew)
                {
                    picDTO = new DevicePicDTO();
                    picDTO.DeviceId = Device.Id.Value;
                    picDTO.PicId = item.Id;
                    picDTO.ImgBytes = item.ImgBytes;
                    picDTOs.Add(picDTO);
                }
            }
            return picDTOs;
        }

        /// <summary>
        /// Deletions are sent before uploads. Each request is skipped when its list is empty, and a
        /// failed one is shown with the dialog left open.
        /// </summary>
        private async void UpdateDevicePic()
        {
            // With the same A, B and C, this sends one delete request for A and one upload for B.
            // HasPic then ends true because B and C are not deleted.
            List<string> deletePicIds = GenerateDeletePicIds();
            if (deletePicIds.Count > 0)
            {
                ResponseResult result = await DoBusyWork(async () =>
                    {
                        return await deviceWebService.DeleteDevicePicByPicId(deletePicIds);
                    });
                if (result.Error != null)
                {
                    Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
                    return;
                }
            }
            List<DevicePicDTO> devicePicList = GenerateUpdateDevicePic();
            if (devicePicList.Count > 0)
            {
                ResponseResult result = await DoBusyWork(async () =>
                    {
                        return await deviceWebService.AddDevicePic(Device.Id.Value, devicePicList);
                    });
                if (result.Error != null)
                {
                    Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
                    return;
                }
            }
            // The device has pictures while any picture, kept from earlier saves or new, is not
            // deleted.
            Device.HasPic = DevicePicList.Exists(p => !p.IsDeleted);
            // Unlike the add path, the Device is sent before the close message.
            Messenger.Default.Send(Device);
            Messenger.Default.Send(new CloseWindowMessage());
        }

        /// <summary>
        /// 添加设备图片
        /// </summary>
        private async Task AddDevicePic(List<DevicePicDTO> picDTOs)
        {
            // All DTOs go in a single request, keyed by the device id set in AddDeviceInfo.
            ResponseResult result = await DoBusyWork<ResponseResult>(async () =>
                {
                    return await deviceWebService.AddDevicePic(Device.Id.Value, picDTOs);
                });
            if (result.Error == null)
            {
                Messenger.Default.Send(new CloseWindowMessage());
                Messenger.Default.Send(Device);
            }
            else
            {
                Messenger.Default.Send(new DeviceDetailErrorInfo(result.Error));
            }
        }

        private async Task<ResponseResult> UpdateDeviceToServer()
        {
            // The model is turned into a DeviceInfoDTO by CopyTo. Only the Error of the returned
            // result is checked by the caller.
            return await deviceWebService.UpdateDevice(Device.CopyTo<DeviceInfoDTO>());
        }

        private async Task<ResponseResult<int>> AddDeviceToServer()
        {
            // The Data of the returned ResponseResult<int> becomes Device.Id in AddDeviceInfo.
            return await deviceWebService.AddDevice(Device.CopyTo<DeviceInfoDTO>());
        }
    }
}
