/*
 * Wraps the remote schedule operations for the UI. Each public method gets a service proxy from
 * CreateWebService, sends its arguments through the inherited Request or RequestWithParam helpers,
 * and turns the returned result into a ResponseResult. On a success code, data is copied into
 * local types. On any other code, Error is set through HandleErrorResult with a fixed message and
 * the server's ErrorMsg, and Data is left unset. The three list loaders share one conversion,
 * which also builds local download paths for each schedule's two files.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WPF.SphinX.Utility.Helper;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Result = Norsavo.LabManageSystem.UI.WebServices.CommonResult;
using ResultWithIntReturn = Norsavo.LabManageSystem.UI.WebServices.CommonResultOfInt32;
using ResultWithListReturn = Norsavo.LabManageSystem.UI.WebServices.CommonResultOfListOfScheduleDTO;
using Norsavo.LabManageSystem.UI.WebServices;

namespace Norsavo.LabManageSystem.UI.Services
{
    public class ScheduleWebService : WebServiceBase
    {
        public async Task<ResponseResult<List<ScheduleModel>>> LoadScheduleByFilter(int userid, int schoolyear, int term)
        {
            // The type arguments after the result type fix the order of the three ints, so userid,
            // schoolyear and term must be passed in that order.
            ResultWithListReturn result = await this.RequestWithParam<ResultWithListReturn, int, int, int>(CreateWebService().LoadScheduleByFilter, userid, schoolyear, term);
            return HandleResultWithListReturn(result);
        }

        public async Task<ResponseResult<List<ScheduleModel>>> LoadAllSchedule()
        {
            ResultWithListReturn result = await this.Request<ResultWithListReturn>(CreateWebService().LoadScheduleAll);
            return HandleResultWithListReturn(result);
        }

        public async Task<ResponseResult<List<ScheduleModel>>> LoadScheduleByTeacher(int teacherId)
        {
            ResultWithListReturn result = await this.RequestWithParam<ResultWithListReturn>(CreateWebService().LoadScheduleByUser, teacherId);
            return HandleResultWithListReturn(result);
        }

        /// <summary>
        /// Each DTO becomes a ScheduleModel by property copy, and its two local file paths are
        /// derived from the file names.
        /// </summary>
        private ResponseResult<List<ScheduleModel>> HandleResultWithListReturn(ResultWithListReturn result)
        {
            ResponseResult<List<ScheduleModel>> localResult = new ResponseResult<List<ScheduleModel>>();
            if (result.Code == ResultCode.Success)
            {
                List<ScheduleModel> list = new List<ScheduleModel>();
                foreach (ScheduleDTO dto in result.Data)
                {
                    ScheduleModel scheduleModel = DTOCopy.CopyTo<ScheduleModel>(dto);
                    // The path is plain string concatenation with no separator added. For example,
                    // a prefix "dir/" and a name "plan.doc" give "dir/plan.doc", so the prefix
                    // itself must end with a separator.
                    scheduleModel.LocalScheduleFilePath = Constants.DownloadFilePath + scheduleModel.ScheduleFileName;
                    scheduleModel.LocalTaskFilePath = Constants.DownloadFilePath + scheduleModel.TaskFileName; 
                    list.Add(scheduleModel);
                }
                localResult.Data = list;
            }
            else
            {
                localResult.Error = HandleErrorResult(result.Code, "获取实验计划表失败", result.ErrorMsg);
            }
            return localResult;
        }

        public async Task<ResponseResult<int>> AddSchedule(ScheduleModel model)
        {
            // The model is copied into a ScheduleDTO before sending, so only properties that the
            // copy carries reach the server.
            ResultWithIntReturn result = await this.RequestWithParam<ResultWithIntReturn, ScheduleDTO>(CreateWebService().AddSchedule, 
                DTOCopy.CopyTo<ScheduleDTO>(model));
            return HandleResultWithIntReturn(result, "保存实验计划表失败");
        }

        /// <summary>
        /// 更新方案信息
        /// </summary>
        public async Task<ResponseResult> UpdateSchedule(ScheduleModel model)
        {
            Result result = await this.RequestWithParam<Result, ScheduleDTO>(CreateWebService().UpdateSchedule, 
                DTOCopy.CopyTo<ScheduleDTO>(model));
            return HandleResultWithNoReturn(result, "更新实验计划表失败");
        }

        public async Task<ResponseResult> DeleteSchedule(int id, string scheduleFilePath, string taskFilePath)
        {
            // Both file paths travel with the id in one request.
            Result result = await this.RequestWithParam<Result, int, string, string>(CreateWebService().DeleteSchedule, id, scheduleFilePath, taskFilePath);
            return HandleResultWithNoReturn(result, "删除实验计划表失败");
        }

        public async Task<ResponseResult<byte[]>> LoadFileBytes(string filePath)
        {
            CommonResultOfFileDTO result = await this.RequestWithParam<CommonResultOfFileDTO, string>(CreateWebService().LoadScheduleFile, filePath);
            var localResult = new ResponseResult<byte[]>();
            if (result.Code == ResultCode.Success)
            {
                // Only the raw FileContent bytes are returned, and no local path is derived here.
                localResult.Data = result.Data.FileContent;
            }
            else
            {
                localResult.Error = HandleErrorResult(result.Code, "获取附件失败", result.ErrorMsg);
            }
            return localResult;
        }
    }
}
