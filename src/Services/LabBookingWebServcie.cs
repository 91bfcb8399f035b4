/*
 * Wraps the lab-booking web service so callers are not blocked by it. Each public method creates a
 * service proxy through the base class and runs the synchronous call on a task from
 * Task.Factory.StartNew. It awaits that task and turns the returned code into a ResponseResult
 * that holds either Data or an Error. The four load methods share HandleResult, which maps each
 * DTO to a LabBookingModel. Add, update and single delete handle their results inline, while bulk
 * delete hands off to helpers inherited from WebServiceBase.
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
    /// <summary>
    /// Each method creates a new proxy, so no service state carries over from one call to the next.
    /// </summary>
    public class LabBookingWebServcie : WebServiceBase
    {
        public async Task<ResponseResult<List<LabBookingModel>>> LoadAllLabBooking()
        {
            var service = CreateWebService();
            // StartNew moves the blocking proxy call off the calling thread; an exception thrown
            // by that call surfaces at this await, before HandleResult is entered.
            CommonResultOfListOfLabBookingDTO result = await Task.Factory.StartNew(() => service.LoadLabBooking());
            return HandleResult(result);
        }

        public async Task<ResponseResult<List<LabBookingModel>>> LoadLabBookingByApplicant(string name)
        {
            var service = CreateWebService();
            CommonResultOfListOfLabBookingDTO result =
                await Task.Factory.StartNew(() => service.LoadLabBookingByApplicant(name));
            return HandleResult(result);
        }

        public async Task<ResponseResult<List<LabBookingModel>>> LoadLabBookingByApprover(string name)
        {
            var service = CreateWebService();
            CommonResultOfListOfLabBookingDTO result =
                await Task.Factory.StartNew(() => service.LoadLabBookingByApprover(name));
            return HandleResult(result);
        }

        /// <summary>
        /// The six filter values go to the service exactly as given; nothing is checked or
        /// defaulted on this side.
        /// </summary>
        public async Task<ResponseResult<List<LabBookingModel>>> LoadLabBookingByFilter(string applicant, string approver, string course, string experiment,int status, int labId)
        {
            var service = CreateWebService();
            CommonResultOfListOfLabBookingDTO result =
                await Task.Factory.StartNew(() => service.LoadLabBookingByFilter(applicant,approver, course, experiment,status,labId));
            return HandleResult(result);
        }

        /// <summary>
        /// On success the list gets one model per DTO, in the service's order, so an empty DTO list
        /// gives an empty, non-null Data. Any other code gives an Error built from the service
        /// message and a fixed title. If result or its Data is null, the NullReferenceException is
        /// caught here and reported through CreateServiceErrorInfo instead of propagating.
        /// </summary>
        private ResponseResult<List<LabBookingModel>> HandleResult(CommonResultOfListOfLabBookingDTO result)
        {
            var r = new ResponseResult<List<LabBookingModel>>();
            try
            {
                if (result.Code == ResultCode.Success)
                {
                    var list = new List<LabBookingModel>();
                    foreach (var dto in result.Data)
                    {
                        list.Add(dto.CopyTo<LabBookingModel>());
                    }
                    r.Data = list;
                }
                else
                {
                    r.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取实验室预约信息失败"
                    };
                }
            }
            catch (Exception ex)
            {
                r.Error = CreateServiceErrorInfo("获取实验室预约信息失败", ex.Message);
            }
            return r;
        }

        /// <summary>
        /// The model is copied to a DTO before sending; on success Data is set to the integer the
        /// service returns, otherwise Data stays unset and Error is filled.
        /// </summary>
        public async Task<ResponseResult<int>> AddLabBooking(LabBookingModel model)
        {
            var service = CreateWebService();
            var result = new ResponseResult<int>();
            try
            {
                // This await is inside the try, so a failing call becomes an Error rather than an
                // exception for the caller.
                CommonResultOfInt32 r = await Task.Factory.StartNew(() => service.AddLabBooking(model.CopyTo<LabBookingDTO>()));
                if (r.Code == ResultCode.Success)
                {
                    result.Data = r.Data;
                }
                else
                {
                    result.Error = new ErrorInfo()
                    {
                        ErrorDetail = r.ErrorMsg,
                        ErrorTitle = "保存实验室预约失败"
                    };
                }
            }
            catch (Exception ex)
            {
                result.Error = CreateServiceErrorInfo("保存实验室预约失败", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Success leaves the result with no Error; only a non-success code or an exception from
        /// the call sets one.
        /// </summary>
        public async Task<ResponseResult> UpdateLabBooking(LabBookingModel model)
        {
            var service = CreateWebService();
            var result = new ResponseResult();
            try
            {
                CommonResult r =
                    await
                        Task.Factory.StartNew(() => service.UpdateLabBooking(model.CopyTo<LabBookingDTO>()));
                if (r.Code != ResultCode.Success)
                {
                    result.Error = new ErrorInfo()
                    {
                        ErrorDetail = r.ErrorMsg,
                        ErrorTitle = "更新实验室预约信息失败"
                    };
                }
            }
            catch (Exception ex)
            {
                result.Error = CreateServiceErrorInfo("更新实验室预约信息失败", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Follows the same pattern as UpdateLabBooking, keyed by a single id.
        /// </summary>
        public async Task<ResponseResult> DeleteLabBooking(int id)
        {
            var service = CreateWebService();
            var result = new ResponseResult();
            try
            {
                CommonResult r = await Task.Factory.StartNew(() => service.DeleteLabBooking(id));
                if (r.Code != ResultCode.Success)
                {
                    result.Error = new ErrorInfo()
                    {
                        ErrorDetail = r.ErrorMsg,
                        ErrorTitle = "删除实验室信息预约失败"
                    };
                }
            }
            catch (Exception ex)
            {
                result.Error = CreateServiceErrorInfo("删除实验室信息预约失败", ex.Message);
            }
            return result;
        }

        public async Task<ResponseResult> DeleteLabBookings(List<int> ids)
        {
            // ids.ToArray() is evaluated before any request is made, so a null list throws
            // ArgumentNullException here rather than being reported as an Error.
            var r = await RequestWithParam<CommonResult, int[]>(CreateWebService().DeleteLabBookings, ids.ToArray());
            return HandleResultWithNoReturn(r, "删除实验室信息预约失败");
        }
    }
}
