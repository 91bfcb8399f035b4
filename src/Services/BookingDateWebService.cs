/*
 * Turns two remote lab-booking calls into ResponseResult values for the UI. Load runs the blocking
 * web call on a background task, copies each returned record into a BookingDateModel, and reports
 * a non-success code or any exception as an error. AddBookingDate converts models to DTOs and
 * hands them to base-class request and result helpers.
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
    public class BookingDateWebService : WebServiceBase
    {
        public async Task<ResponseResult<List<BookingDateModel>>> Load(string labId)
        {
            try
            {
                NorsavoWebService norsavoWebService = this.CreateWebService();

                // StartNew keeps the synchronous web call off the caller's thread while it is
                // awaited.
                CommonResultOfListOfApprovedBookingDateDTO result = await Task.Factory.StartNew(() => norsavoWebService.SearchFutureBookingRecordByLabId(labId));

                ResponseResult<List<BookingDateModel>> r = new ResponseResult<List<BookingDateModel>>();
                // Data is set only on Success; any other code leaves Data unset and passes the
                // server's message on as ErrorDetail.
                if (result.Code == ResultCode.Success)
                {
                    List<BookingDateModel> bookingModels = new List<BookingDateModel>();
                    foreach (var temp in result.Data)
                    {
                        bookingModels.Add(temp.CopyTo<BookingDateModel>());
                    }

                    r.Data = bookingModels;
                }
                else
                {
                    r.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取实验室预约日期失败"
                    };
                }
                return r;
            }
            catch (Exception ex)
            {
                // Exceptions, including a null Data list hit by the foreach, become an error
                // result carrying the exception message instead of being rethrown.
                return new ResponseResult<List<BookingDateModel>>
                {
                    Error = CreateServiceErrorInfo("获取实验室预约日期失败", ex.Message),
                };
            }
        }

        public async Task<ResponseResult> AddBookingDate(List<BookingDateModel> models)
        {
            List<ApprovedBookingDateDTO> bookingDates = new List<ApprovedBookingDateDTO>();
            foreach (var item in models)
            {
                bookingDates.Add(item.CopyTo<ApprovedBookingDateDTO>());
            }

            // The web method is passed as a delegate with the DTO array so RequestWithParam
            // performs the call.
            CommonResult result = await RequestWithParam<CommonResult, ApprovedBookingDateDTO[]>(CreateWebService().AddApprovedBookingRecord, bookingDates.ToArray());

            return HandleResultWithNoReturn(result, "添加实验预约日期失败");
        }
    }
}
