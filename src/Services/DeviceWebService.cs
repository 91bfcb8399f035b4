/*
 * Wraps a remote device web service for the UI. Each public method gets a client from
 * CreateWebService and runs one blocking remote call inside Task.Factory.StartNew so that callers
 * can await it. It then turns the remote result into a ResponseResult. A remote Code of
 * ResultCode.Success yields Data, which is either models produced per item with CopyTo or the
 * returned id. Any other code yields an ErrorInfo that carries the server's ErrorMsg under a fixed
 * title, and caught exceptions become an error from CreateServiceErrorInfo with that same title,
 * so callers inspect Error instead of catching.
 */
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.WebServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WPF.SphinX.Utility.Helper;

namespace Norsavo.LabManageSystem.UI.Services
{
    /// <summary>
    /// Takes CreateWebService and CreateServiceErrorInfo from WebServiceBase and declares no
    /// fields, so every call works with its own client and shares no state with other calls.
    /// </summary>
    public class DeviceWebService : WebServiceBase
    {
        /// <summary>
        /// All five filters go to the remote call unchanged. Year, place and both price bounds stay
        /// strings, so any parsing or range checking happens remotely, not here. Conversion of the
        /// result is left to Load.
        /// </summary>
        public async Task<ResponseResult<List<DeviceModel>>> LoadDeviceByFilter(int chargerId, string year, string place, string lowUnitPrice, string heightUnitPrice)
        {
            try
            {
                // CreateWebService is called inside the delegate. A failure to create the client
                // therefore surfaces at the await, just as a failure of the call itself does, and
                // the catch below handles it.
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => CreateWebService().LoadDeviceByFilter(chargerId, year, place, lowUnitPrice, heightUnitPrice));
                // Load runs inside the try, so an exception thrown while converting items also
                // reaches the catch instead of the caller.
                return Load(result);
            }
            catch (Exception ex)
            {
                // After an exception only Error is set, and Data keeps its default.
                return new ResponseResult<List<DeviceModel>>()
                {
                    Error = CreateServiceErrorInfo("获取设备信息", ex.Message)
                };
            }
        }
        /// <summary>
        /// Follows the same path as the filtered load without any filters, and shares Load and its
        /// error title.
        /// </summary>
        public async Task<ResponseResult<List<DeviceModel>>> LoadDevice()
        {
            try
            {
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => CreateWebService().LoadDevice());
                return Load(result);
            }
            catch (Exception ex)
            {
                return new ResponseResult<List<DeviceModel>>()
                {
                    Error = CreateServiceErrorInfo("获取设备信息", ex.Message)
                };
            }
        }

        /// <summary>
        /// Shared converter for both device loads. On success it builds a fresh list by calling
        /// CopyTo&lt;DeviceModel&gt; on each DTO in order. A response with three items gives three
        /// models in the same order, and an empty Data gives an empty list rather than null. Any
        /// other code sets only Error, using the server's ErrorMsg.
        /// </summary>
        ResponseResult<List<DeviceModel>> Load(CommonResultOfListOfDeviceInfoDTO result)
        {
            ResponseResult<List<DeviceModel>> res = new ResponseResult<List<DeviceModel>>();
            if (result.Code == ResultCode.Success)
            {
                List<DeviceModel> data = new List<DeviceModel>();
                // Enumerating a null Data would throw here. Both callers invoke Load inside their
                // try, so such an exception lands in their catch.
                foreach (var item in result.Data)
                {
                    data.Add(item.CopyTo<DeviceModel>());
                }
                res.Data = data;
            }
            else
            {
                res.Error = new ErrorInfo()
                {
                    ErrorDetail = result.ErrorMsg,
                    ErrorTitle = "获取设备信息"
                };
            }
            return res;
        }
        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="dto"></param>
        /// <returns>设备Id</returns>
        public async Task<ResponseResult<int>> AddDevice(DeviceInfoDTO dto)
        {
            // Unlike the two load methods, this method creates the client before the try. An
            // exception from CreateWebService here therefore leaves the method as a faulted task
            // instead of becoming an ErrorInfo.
            var service = CreateWebService();
            var response = new ResponseResult<int>();
            try
            {
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.AddDevice(dto));
                if(result.Code== ResultCode.Success)
                {
                    // Per the summary, the remote Data is the new device id, and it is copied into
                    // the response unchanged.
                    response.Data = result.Data;
                }
                else
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "添加设备信息失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("添加设备信息失败", ex.Message);
            }
            return response;
        }
        /// <summary>
        /// 更新设备信息
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public async Task<ResponseResult> UpdateDevice(DeviceInfoDTO dto)
        {
            var service = CreateWebService();
            // The non-generic ResponseResult carries no Data, so success is signalled only by
            // Error being left unassigned.
            var response = new ResponseResult();
            try
            {
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.UpdateDevice(dto));
                // Only a non-success code is examined; a success needs no further handling.
                if (result.Code != ResultCode.Success)
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "更新设备信息失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("更新设备信息失败", ex.Message);
            }
            return response;
        }
        /// <summary>
        /// 添加设备图片
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="dto"></param>
        /// <returns></returns>
        public async Task<ResponseResult> AddDevicePic(int deviceId, List<DevicePicDTO> dto)
        {
            var service = CreateWebService();
            var response = new ResponseResult();
            try
            {
                // dto.ToArray() runs inside the delegate. A null list therefore throws at the
                // await and is reported through the catch under the picture-adding title.
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.AddDevicePic(deviceId, dto.ToArray()));
                if (result.Code != ResultCode.Success)
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "添加设备图片失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("添加设备图片失败", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 根据deviceId删除设备
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<ResponseResult> DeleteDevice(int deviceId)
        {
            var service = CreateWebService();
            var response = new ResponseResult();
            try
            {
                // The remote result is checked only for its code, and any payload it carries is
                // ignored.
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.DeleteDevice(deviceId));
                if (result.Code != ResultCode.Success)
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "删除设备信息失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("删除设备信息失败", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 删除设备图片
        /// </summary>
        /// <param name="picIds"></param>
        /// <returns></returns>
        public async Task<ResponseResult> DeleteDevicePicByPicId(List<string> picIds)
        {
            var service = CreateWebService();
            var response = new ResponseResult();
            try
            {
                // An empty picIds list is sent as an empty array, and what happens with it is
                // decided remotely. A null list throws inside the delegate and is caught below.
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.DeleteDevicePicByPicId(picIds.ToArray()));
                if (result.Code != ResultCode.Success)
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "删除设备图片失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("删除设备图片失败", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 根据设备Id删除设备图片
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<ResponseResult> DeleteDevicePicByDeviceId(int deviceId)
        {
            var service = CreateWebService();
            var response = new ResponseResult();
            try
            {
                // This uses the same error title as DeleteDevicePicByPicId, so the title alone
                // does not show which way of deleting failed.
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.DeleteDevicePicByDeviceId(deviceId));
                if (result.Code != ResultCode.Success)
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorTitle = "删除设备图片失败",
                        ErrorDetail = result.ErrorMsg
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("删除设备图片失败", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 加载设备类型
        /// </summary>
        /// <returns></returns>
        public async Task<ResponseResult<List<DeviceTypeModel>>> LoadDeviceType()
        {
            // Here the response object is created before the client, but creation of both still
            // sits outside the try.
            ResponseResult<List<DeviceTypeModel>> response = new ResponseResult<List<DeviceTypeModel>>();
            var service = CreateWebService();
            try
            {
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.LoadDeviceType());
                // This repeats the conversion in Load, inlined for DeviceTypeModel: one model per
                // DTO, in order, and an empty list when Data is empty.
                if (result.Code == ResultCode.Success)
                {
                    var data = new List<DeviceTypeModel>();
                    foreach (var item in result.Data)
                    {
                        data.Add(item.CopyTo<DeviceTypeModel>());
                    }
                    response.Data = data;
                }
                else
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取设备类型失败"
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("获取设备类型失败", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 根据设备Id加载设备照片
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<ResponseResult<List<DevicePicModel>>> LoadDevicePic(int deviceId)
        {
            // As in AddDevice, an exception from CreateWebService on this line is not turned into
            // an ErrorInfo.
            var service = CreateWebService();
            ResponseResult<List<DevicePicModel>> response = new ResponseResult<List<DevicePicModel>>();
            try
            {
                var result = await System.Threading.Tasks.Task.Factory.StartNew(() => service.LoadDevicePic(deviceId));
                if (result.Code == ResultCode.Success)
                {
                    var data = new List<DevicePicModel>();
                    // Each DevicePicDTO becomes a DevicePicModel through CopyTo. A null Data would
                    // throw here and be caught below under the picture-loading title.
                    foreach (var item in result.Data)
                    {
                        data.Add(item.CopyTo<DevicePicModel>());
                    }
                    response.Data = data;
                }
                else
                {
                    response.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取设备图片信息失败"
                    };
                }
            }
            catch (Exception ex)
            {
                response.Error = CreateServiceErrorInfo("获取设备图片信息失败", ex.Message);
            }
            return response;
        }

    }
}
