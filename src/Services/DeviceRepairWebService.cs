/*
 * Wraps a synchronous device-repair web service so callers can await it: each public method
 * creates a client through CreateWebService, runs the blocking call on a task via
 * Task.Factory.StartNew, and turns the service's result code and message into a ResponseResult.
 * The two load methods share HandleResult, which copies each returned DTO into a
 * DeviceRepairModel. Add, update and delete copy the model into a DeviceRepairDTO before sending
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.WebServices;
using WPF.SphinX.Utility.Helper;

namespace Norsavo.LabManageSystem.UI.Services
{
    public class DeviceRepairWebService : WebServiceBase
    {
        /// <summary>
        /// 读取全部维修记录
        /// </summary>
        /// <returns>申请记录</returns>
        public async Task<ResponseResult<List<DeviceRepairModel>>> LoadAllRepairRecord()
        {
            var service = CreateWebService();
            // The call runs inside StartNew so the awaiting thread is not blocked while the
            // synchronous request completes.
            var result = await Task.Factory.StartNew<CommonResultOfListOfDeviceRepairDTO>(() => service.LoadRepairRecord());
            return HandleResult(result);
        }
        /// <summary>
        /// 根据过滤器选项读取维修申请记录
        /// </summary>
        /// <param name="userId">用户uid -1为所有用户</param>
        /// <param name="status">状态 -1为所有状态，0为未审批</param>
        /// <returns></returns>
        public async Task<ResponseResult<List<DeviceRepairModel>>> LoadRepairRecordByFilter(int userId, int status)
        {
            var service = CreateWebService();
            // A value of -1 for userId or status means no filtering on that field.
            var result = await Task.Factory.StartNew<CommonResultOfListOfDeviceRepairDTO>(() => service.LoadRepairRecordByFilter(userId, status));
            return HandleResult(result);
        }

        /// <summary>
        /// Copies DTOs one by one into a new list only when the code is Success; any other code
        /// leaves Data unset and records the service's ErrorMsg instead.
        /// </summary>
        private ResponseResult<List<DeviceRepairModel>> HandleResult(CommonResultOfListOfDeviceRepairDTO result)
        {
            var responseResult = new ResponseResult<List<DeviceRepairModel>>();
            try
            {
                if (result.Code == ResultCode.Success)
                {
                    var lstResult = new List<DeviceRepairModel>();
                    // If a successful result carries a null Data list, this loop throws
                    // NullReferenceException, which the catch below turns into an error result.
                    foreach (var item in result.Data)
                    {
                        lstResult.Add(item.CopyTo<DeviceRepairModel>());
                    }
                    responseResult.Data = lstResult;
                }
                else
                {
                    responseResult.Error = new ErrorInfo
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取设备维修记录失败"
                    };
                }
            }
            catch (Exception ex)
            {
                // Only the mapping is covered here; an exception from the service call itself is
                // raised in the calling method before HandleResult runs.
                responseResult.Error = CreateServiceErrorInfo("获取设备维修记录失败", ex.Message);

            }
            return responseResult;
        }

        /// <summary>
        /// 添加设备申请记录
        /// </summary>
        /// <param name="model">添加的设备申请记录</param>
        /// <returns>申请记录id</returns>
        public async Task<ResponseResult<int>> AddRepairRecord(DeviceRepairModel model)
        {
            var service = CreateWebService();
            var responseResult = new ResponseResult<int>();
            try
            {
                // The model-to-DTO copy happens inside the lambda, so a failing copy surfaces
                // through the await and lands in the catch below with the same title.
                var result = await Task.Factory.StartNew<CommonResultOfInt32>(
                         () => service.AddRepairRecord(model.CopyTo<DeviceRepairDTO>()));
                if (result.Code == ResultCode.Success)
                {
                    // Per the method's summary, Data carries the id of the newly added record.
                    responseResult.Data = result.Data;
                }
                else
                {
                    responseResult.Error = new ErrorInfo
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "添加维修记录失败",
                    };
                }
            }
            catch (Exception ex)
            {
                responseResult.Error = CreateServiceErrorInfo("添加维修记录失败", ex.Message);
            }
            return responseResult;
        }

        /// <summary>
        /// 更新设备申请记录
        /// </summary>
        /// <param name="model">更新的设备申请记录</param>
        /// <returns>更新结果</returns>
        public async Task<ResponseResult> UpdateRepairRecord(DeviceRepairModel model)
        {
            var service = CreateWebService();
            try
            {
                var result = await Task.Factory.StartNew<CommonResult>(() => service.UpdateRepairRecord(model.CopyTo<DeviceRepairDTO>()));
                // The failure title is passed along so that a non-success code and a thrown
                // exception report the same heading.
                return HandleResultWithNoReturn(result, "更新维修记录失败");
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Error = CreateServiceErrorInfo("更新维修记录失败", ex.Message)
                };

            }
        }
        /// <summary>
        /// 删除设备申请记录
        /// </summary>
        /// <param name="ids">删除的设备申请记录id</param>
        /// <returns>操作结果</returns>
        public async Task<ResponseResult> DeleteRepairRecord(List<int> ids)
        {
            var service = CreateWebService();
            try
            {
                // ids is turned into an array inside the lambda, so a null list throws
                // ArgumentNullException from ToArray and is reported through the catch rather than
                // escaping.
                var result = await Task.Factory.StartNew<CommonResult>(() => service.DeleteRepairRecords(ids.ToArray()));
                return HandleResultWithNoReturn(result, "删除维修记录失败");
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Error = CreateServiceErrorInfo("删除维修记录失败", ex.Message)
                };
            }
        }
    }
}
