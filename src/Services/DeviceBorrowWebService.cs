/*
 * Wraps the borrow-record calls of the web service for the views. Each method hands Call a lambda
 * that invokes the service, a function that turns the reply into the client's type, and the error
 * text for that operation. Records cross the boundary by CopyTo: DeviceBorrowModel becomes
 * DeviceBorrowDTO on the way out, and ToModels turns DTO lists back into models. Updates and
 * deletes keep only the error of the reply.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.WebServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WPF.SphinX.Utility.Helper;

namespace Norsavo.LabManageSystem.UI.Services
{
    /// <summary>
    /// 设备借用记录
    /// </summary>
    public class DeviceBorrowWebService : WebServiceBase
    {
        public Task<ResponseResult<List<DeviceBorrowModel>>> LoadAll()
        {
            return Call(s => s.LoadBorrowRecord(), ToModels, Constants.Error_LoadBorrowRecord);
        }

        public Task<ResponseResult<List<DeviceBorrowModel>>> LoadByCurrentUserId()
        {
            // Read from Cache.CurrentUser before the lambda is built, so the user must already be
            // set through Cache.SetCurrentUser.
            int userId = Cache.CurrentUser.Id;
            return Call(s => s.LoadBorrowRecordByUserId(userId), ToModels, Constants.Error_LoadBorrowRecord);
        }

        /// <summary>
        /// An empty name and status -1 match any record.
        /// </summary>
        public Task<ResponseResult<List<DeviceBorrowModel>>> LoadByFilter(string userName, int approveStatus, int returnStatus)
        {
            return Call(s => s.LoadBorrowRecordByFilter(userName, approveStatus, returnStatus), ToModels, Constants.Error_LoadBorrowRecord);
        }

        /// <summary>
        /// 添加借用记录，返回记录Id
        /// </summary>
        public Task<ResponseResult<int>> AddBorrowRecord(DeviceBorrowModel model)
        {
            // The model is copied to a DTO for the service, and only the reply's Data, the new
            // record's Id, is kept.
            return Call(s => s.AddBorrowRecord(model.CopyTo<DeviceBorrowDTO>()), r => r.Data, Constants.Error_AddBorrowRecord);
        }

        public async Task<ResponseResult> UpdateBorrowRecord(DeviceBorrowModel model)
        {
            var result = await Call(s => s.UpdateBorrowRecord(model.CopyTo<DeviceBorrowDTO>()), r => r, Constants.Error_UpdateBorrowRecord);
            // Only the error is passed on; a null Error means the update went through.
            return new ResponseResult { Error = result.Error };
        }

        public async Task<ResponseResult> DeleteBorrowRecord(int id)
        {
            var result = await Call(s => s.DeleteBorrowRecord(id), r => r, Constants.Error_DelBorrowRecord);
            return new ResponseResult { Error = result.Error };
        }

        /// <summary>
        /// Shared by all three loads: each DTO in the reply's Data becomes one DeviceBorrowModel,
        /// in the order the server sent them.
        /// </summary>
        private static List<DeviceBorrowModel> ToModels(CommonResultOfListOfDeviceBorrowDTO result)
        {
            return result.Data.Select(dto => dto.CopyTo<DeviceBorrowModel>()).ToList();
        }
    }
}
